/*
 * A dialog that lets the user pick a whole number within a range, saves it into the shared
 * settings under a given key, and then runs a follow-up action. One constructor takes a plain
 * callback; the other takes a callback plus the string it is handed, so callers can chain one
 * picker into the next.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Provider;
using Android.Views;
using Android.Widget;
using Shared;
using System;

namespace CheckInEveryDay
{
    public class NumberPickerDialogFragment : DialogFragment
    {
        Context _context;
        int _min;
        int _max;
        int _current;
        int _titleId;
        string _setting;
        Action _callback;
        Action<String> _callbackParam;
        string _param;

        /// <summary>
        /// Leaves the parameterised callback and its argument null, so only the plain callback
        /// fires on confirm.
        /// </summary>
        public NumberPickerDialogFragment(Context context, int min, int max, int current, string setting, int titleId, Action callback)
        {
            _context = context;
            _min = min;
            _max = max;
            _current = current;
            _setting = setting;
            _titleId = titleId;
            _callback = callback;
        }

        public NumberPickerDialogFragment(Context context, int min, int max, int current, string setting, int titleId, Action<String> callback, string param)
        {
            _context = context;
            _min = min;
            _max = max;
            _current = current;
            _setting = setting;
            _titleId = titleId;
            _callbackParam = callback;
            _param = param;
        }

        /// <summary>
        /// Builds the dialog from a layout each time it is shown; the picker's range and start
        /// value come from the constructor.
        /// </summary>
        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            LayoutInflater inflater = (LayoutInflater)_context.GetSystemService(Context.LayoutInflaterService);
            View view = inflater.Inflate(Resource.Layout.NumberPickerDialog, null);
            NumberPicker numberPicker = view.FindViewById<NumberPicker>(Resource.Id.numberPicker1);
            numberPicker.MaxValue = _max;
            numberPicker.MinValue = _min;
            numberPicker.Value = _current;

            AlertDialog.Builder builder = new AlertDialog.Builder(_context);
            builder.SetTitle(_titleId);
            builder.SetView(view);
            // The empty handler just lets the dialog close without writing any setting.
            builder.SetNegativeButton(Resource.String.no, (s, a) =>
            {
            });

            builder.SetPositiveButton(Resource.String.yes, (s, a) =>
            {
                // Stores the value as text, e.g. picking 12 for key "interval" writes "12".
                SettingsHelper.Settings[_setting] = numberPicker.Value.ToString();
                if (_callback != null) _callback();
                if (_callbackParam != null) _callbackParam(_param);
            });

            return builder.Create();
        }
    }
}
