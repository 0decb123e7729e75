/*
 * Builds the settings list shown to the user, which holds one row: the language label and the name
 * of the chosen language, both read from Android resources through Context.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using System;
using System.Collections.ObjectModel;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using CheckInEveryDay;

namespace Shared
{
	public class SettingsViewModel
	{
		private static SettingsViewModel instance;
		
		private SettingsViewModel ()
		{
			this.ListViewItems = new ObservableCollection<Settings> ();					
		}
		
		public ObservableCollection<Settings> ListViewItems { get; set; }
		
		public static SettingsViewModel Instance {
			get {
				if (instance == null) {
					instance = new SettingsViewModel ();
				}
				
				return instance;
			}
		}
		
		public Context Context { get; set; }
		
		/// <summary>
		/// Gets the settings.
		/// </summary>
		public void GetSettings (Action callback)
		{
			// Clearing first keeps repeated calls from stacking rows. Context must be set
			// beforehand, since its Resources are read right away.
			ListViewItems.Clear ();
			var resource = Context.Resources;
			// A null stored lang means index 0; a stored "1" selects the second entry of the
			// languages array.
			var lang = SettingsHelper.Settings["lang"] != null ? Int32.Parse(SettingsHelper.Settings["lang"]) : 0;
			
			ListViewItems.Add (new Settings () { Title = resource.GetString(Resource.String.settings_language), Description = resource.GetStringArray(CheckInEveryDay.Resource.Array.languages)[lang], Value = String.Empty });
			
			if (callback != null)
				callback();
		}
	}
}
