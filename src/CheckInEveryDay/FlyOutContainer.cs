using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace CheckInEveryDay.Resources
{
    /// <summary>
    /// The side menu's frame: its first child is the menu, its second the screen's content.
    /// Opening shows the menu and closing hides it; either way the menu rows are enabled to match.
    /// </summary>
    public class FlyOutContainer : FrameLayout
    {
        bool _opened;

        public FlyOutContainer(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public bool AnimatedOpened
        {
            get { return _opened; }
            set
            {
                _opened = value;
                GetChildAt(0).Visibility = value ? ViewStates.Visible : ViewStates.Gone;
                BaseActivity.EnabledFlyOutContent();
            }
        }
    }
}
