#pragma warning disable 1591

namespace CheckInEveryDay
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "1.0.0.0")]
	public class Resource
	{
		static Resource()
		{
			global::Android.Runtime.ResourceIdManager.UpdateIdValues();
		}
		
		public static void UpdateIdValues()
		{
		}
		
		public class Array
		{
			// aapt resource value: 0x7f050000
			public const int ScheduleItemMenu = 2131034112;
			
			// aapt resource value: 0x7f050001
			public const int languages = 2131034113;

			// aapt resource value: 0x7f050002
			public const int country_arrays = 2131034114;

			// aapt resource value: 0x7f050003
			public const int langauge_array = 2131034115;

			static Array()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}

			private Array()
			{
			}
		}

		public class Attribute
		{
			static Attribute()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}

			private Attribute()
			{
			}
		}

		public class Drawable
		{

			// aapt resource value: 0x7f020000
			public const int action_menu = 2130837504;

			// aapt resource value: 0x7f020001
			public const int checkin_history = 2130837505;

			// aapt resource value: 0x7f020002
			public const int default_organizationt = 2130837506;

			// aapt resource value: 0x7f020003
			public const int ic_action = 2130837507;

			// aapt resource value: 0x7f020004
			public const int Icon = 2130837508;

			// aapt resource value: 0x7f020005
			public const int logoGeo = 2130837509;

			// aapt resource value: 0x7f020006
			public const int right = 2130837510;

			// aapt resource value: 0x7f020007
			public const int schedule = 2130837511;

			// aapt resource value: 0x7f020008
			public const int settings = 2130837512;

			// aapt resource value: 0x7f020009
			public const int sign_out = 2130837513;

			// aapt resource value: 0x7f02000a
			public const int venues = 2130837514;

			static Drawable()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}

			private Drawable()
			{
			}
		}

		public class Id
		{

			// aapt resource value: 0x7f06001a
			public const int CheckinsLayout = 2131099674;

			// aapt resource value: 0x7f060010
			public const int FlyOutContainer = 2131099664;

			// aapt resource value: 0x7f060002
			public const int FlyOutContent = 2131099650;

			// aapt resource value: 0x7f060012
			public const int FlyOutMenu = 2131099666;

			// aapt resource value: 0x7f06001e
			public const int HistoryLayout = 2131099678;

			// aapt resource value: 0x7f060009
			public const int MainListView = 2131099657;

			// aapt resource value: 0x7f06000f
			public const int MainWebView = 2131099663;

			// aapt resource value: 0x7f060005
			public const int MenuButton = 2131099653;

			// aapt resource value: 0x7f060021
			public const int SettingsLayout = 2131099681;

			// aapt resource value: 0x7f060023
			public const int SingOutLayout = 2131099683;

			// aapt resource value: 0x7f060006
			public const int TitleText = 2131099654;

			// aapt resource value: 0x7f060016
			public const int VenuesLayout = 2131099670;

			// aapt resource value: 0x7f06000c
			public const int analyticsWebView = 2131099660;

			// aapt resource value: 0x7f060027
			public const int count = 2131099687;

			// aapt resource value: 0x7f060028
			public const int countText = 2131099688;

			// aapt resource value: 0x7f060001
			public const int discriptionText = 2131099649;

			// aapt resource value: 0x7f06000d
			public const int firstProgressBar = 2131099661;

			// aapt resource value: 0x7f060003
			public const int frameLayout1 = 2131099651;

			// aapt resource value: 0x7f060017
			public const int imageView1 = 2131099671;

			// aapt resource value: 0x7f06001b
			public const int imageView2 = 2131099675;

			// aapt resource value: 0x7f06002a
			public const int imgVenue = 2131099690;

			// aapt resource value: 0x7f060025
			public const int interval = 2131099685;

			// aapt resource value: 0x7f060026
			public const int intervalText = 2131099686;

			// aapt resource value: 0x7f060004
			public const int linearLayout = 2131099652;

			// aapt resource value: 0x7f060007
			public const int linearLayout1 = 2131099655;

			// aapt resource value: 0x7f06002b
			public const int littleText = 2131099691;

			// aapt resource value: 0x7f06000a
			public const int noResultsText = 2131099658;

			// aapt resource value: 0x7f060024
			public const int numberPicker = 2131099684;

			// aapt resource value: 0x7f06000b
			public const int progressBar = 2131099659;

			// aapt resource value: 0x7f06000e
			public const int progressBar1 = 2131099662;

			// aapt resource value: 0x7f06001d
			public const int rightChecinHistory = 2131099677;

			// aapt resource value: 0x7f060020
			public const int rightSchedule = 2131099680;

			// aapt resource value: 0x7f060022
			public const int rightSrttings = 2131099682;

			// aapt resource value: 0x7f060019
			public const int rightVenue = 2131099673;

			// aapt resource value: 0x7f060008
			public const int searchText = 2131099656;

			// aapt resource value: 0x7f060018
			public const int textView1 = 2131099672;

			// aapt resource value: 0x7f06001c
			public const int textView2 = 2131099676;

			// aapt resource value: 0x7f06001f
			public const int textView3 = 2131099679;

			// aapt resource value: 0x7f060000
			public const int titleText = 2131099648;

			// aapt resource value: 0x7f060013
			public const int userLogo = 2131099667;

			// aapt resource value: 0x7f060014
			public const int userName = 2131099668;

			// aapt resource value: 0x7f060029
			public const int valueText = 2131099689;

			// aapt resource value: 0x7f060011
			public const int view1 = 2131099665;

			// aapt resource value: 0x7f060015
			public const int view3 = 2131099669;

			// aapt resource value: 0x7f06002c
			public const int listData = 2131099692;

			// aapt resource value: 0x7f06002d
			public const int searchView = 2131099693;

			// aapt resource value: 0x7f06002e
			public const int flyout_container = 2131099694;

			// aapt resource value: 0x7f06002f
			public const int buttonshowmenu = 2131099695;

			// aapt resource value: 0x7f060030
			public const int content = 2131099696;

			// aapt resource value: 0x7f060031
			public const int venues = 2131099697;

			// aapt resource value: 0x7f060032
			public const int schedule = 2131099698;

			// aapt resource value: 0x7f060033
			public const int history = 2131099699;

			// aapt resource value: 0x7f060034
			public const int settings = 2131099700;

			// aapt resource value: 0x7f060035
			public const int signOut = 2131099701;

			// aapt resource value: 0x7f060036
			public const int venuesRight = 2131099702;

			// aapt resource value: 0x7f060037
			public const int scheduleRight = 2131099703;

			// aapt resource value: 0x7f060038
			public const int historyRight = 2131099704;

			// aapt resource value: 0x7f060039
			public const int settingsRight = 2131099705;

			// aapt resource value: 0x7f06003a
			public const int userAvatar = 2131099706;

			// aapt resource value: 0x7f06003b
			public const int webView = 2131099707;

			// aapt resource value: 0x7f06003c
			public const int progressBarLogIn = 2131099708;

			// aapt resource value: 0x7f06003d
			public const int numberPicker1 = 2131099709;

			// aapt resource value: 0x7f06003e
			public const int scheduleTitle = 2131099710;

			// aapt resource value: 0x7f06003f
			public const int scheduleDiscription = 2131099711;

			// aapt resource value: 0x7f060040
			public const int checkinInterval = 2131099712;

			// aapt resource value: 0x7f060041
			public const int checkinCount = 2131099713;

			// aapt resource value: 0x7f060042
			public const int settingValue = 2131099714;

			// aapt resource value: 0x7f060043
			public const int descriptionText = 2131099715;

			// aapt resource value: 0x7f060044
			public const int searchNoResults = 2131099716;

			// aapt resource value: 0x7f060045
			public const int progressBarSecondActivity = 2131099717;

			static Id()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}

			private Id()
			{
			}
		}
		
		public class Layout
		{
			
			// aapt resource value: 0x7f030000
			public const int CheckinListItem = 2130903040;
			
			// aapt resource value: 0x7f030001
			public const int ContentLayout = 2130903041;
			
			// aapt resource value: 0x7f030002
			public const int LogInLayout = 2130903042;
			
			// aapt resource value: 0x7f030003
			public const int Main = 2130903043;
			
			// aapt resource value: 0x7f030004
			public const int MainLayout = 2130903044;
			
			// aapt resource value: 0x7f030005
			public const int MenuLayout = 2130903045;
			
			// aapt resource value: 0x7f030006
			public const int NumberPickerDialog = 2130903046;
			
			// aapt resource value: 0x7f030007
			public const int ScheduleListItem = 2130903047;
			
			// aapt resource value: 0x7f030008
			public const int SettingsItem = 2130903048;
			
			// aapt resource value: 0x7f030009
			public const int VenueListItem = 2130903049;
			
			// aapt resource value: 0x7f03000a
			public const int BaseActivity = 2130903050;

			// aapt resource value: 0x7f03000b
			public const int CheckIn = 2130903051;

			// aapt resource value: 0x7f03000c
			public const int ScheduleItem = 2130903052;

			static Layout()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Layout()
			{
			}
		}
		
		public class String
		{
			
			// aapt resource value: 0x7f040017
			public const int add_to_sket = 2130968599;
			
			// aapt resource value: 0x7f040000
			public const int app_name = 2130968576;
			
			// aapt resource value: 0x7f040002
			public const int checkin_history = 2130968578;
				
			// aapt resource value: 0x7f040021
			public const int checkins_and_friends = 2130968609;

			// aapt resource value: 0x7f04000d
			public const int choose_language = 2130968589;

            // aapt resource value: 0x7f04000e
			public const int days = 2130968590;

            // aapt resource value: 0x7f04001b
			public const int delete_checkin_message = 2130968603;

            // aapt resource value: 0x7f040010
			public const int dialog_cancel = 2130968592;

            // aapt resource value: 0x7f040011
			public const int dialog_number = 2130968593;

            // aapt resource value: 0x7f04000f
			public const int dialog_ok = 2130968591;

            // aapt resource value: 0x7f040016
			public const int info = 2130968598;
			
			// aapt resource value: 0x7f040005
			public const int interval = 2130968581;

            // aapt resource value: 0x7f04000c
			public const int language = 2130968588;
			
			// aapt resource value: 0x7f040007
			public const int my_schedule = 2130968583;

            // aapt resource value: 0x7f040020
			public const int need_internet_connection = 2130968608;

            // aapt resource value: 0x7f040013
			public const int no = 2130968595;
			
			// aapt resource value: 0x7f04001e
			public const int no_location = 2130968606;

            // aapt resource value: 0x7f04001f
			public const int no_location_title = 2130968607;

            // aapt resource value: 0x7f04001c
			public const int no_results = 2130968604;
			
			// aapt resource value: 0x7f04001a
			public const int reload_checkin = 2130968602;

            // aapt resource value: 0x7f040018
			public const int remove_history = 2130968600;
			
			// aapt resource value: 0x7f040006
			public const int residue = 2130968582;
			
			// aapt resource value: 0x7f040003
			public const int schedule = 2130968579;
			
			// aapt resource value: 0x7f04001d
			public const int server_unavailable = 2130968605;

            // aapt resource value: 0x7f040008
			public const int settings = 2130968584;

            // aapt resource value: 0x7f04000b
			public const int settings_days = 2130968587;

            // aapt resource value: 0x7f04000a
			public const int settings_interval = 2130968586;

            // aapt resource value: 0x7f040009
			public const int sign_out = 2130968585;

            // aapt resource value: 0x7f040015
			public const int sign_out_warning = 2130968597;

            // aapt resource value: 0x7f040019
			public const int try_again = 2130968601;

            // aapt resource value: 0x7f040001
			public const int venues = 2130968577;
			
			// aapt resource value: 0x7f040004
			public const int venues_near = 2130968580;

            // aapt resource value: 0x7f040014
			public const int warning = 2130968596;

            // aapt resource value: 0x7f040012
			public const int yes = 2130968594;
			
			// aapt resource value: 0x7f040022
			public const int IncorrectRequestErrorDialogMessage = 2130968610;

			// aapt resource value: 0x7f040023
			public const int ScheduleDaysMessage = 2130968611;

			// aapt resource value: 0x7f040024
			public const int ScheduleFailMessage = 2130968612;

			// aapt resource value: 0x7f040025
			public const int ScheduleIntervalMessage = 2130968613;

			// aapt resource value: 0x7f040026
			public const int SignOutMessage = 2130968614;

			// aapt resource value: 0x7f040027
			public const int SignOutTitle = 2130968615;

			// aapt resource value: 0x7f040028
			public const int StartCheckInsMessage = 2130968616;

			// aapt resource value: 0x7f040029
			public const int VenuesTitle = 2130968617;

			// aapt resource value: 0x7f04002a
			public const int WebExceptionMessage = 2130968618;

			// aapt resource value: 0x7f04002b
			public const int checkInDeletedToastMessage = 2130968619;

			// aapt resource value: 0x7f04002c
			public const int checkinIntervalTextView = 2130968620;

			// aapt resource value: 0x7f04002d
			public const int checkinTimeErrorDialogMessage = 2130968621;

			// aapt resource value: 0x7f04002e
			public const int checkintTextView = 2130968622;

			// aapt resource value: 0x7f04002f
			public const int daysTextView = 2130968623;

			// aapt resource value: 0x7f040030
			public const int longClickForOptions = 2130968624;

			// aapt resource value: 0x7f040031
			public const int repeatCheckinDialogMessage = 2130968625;

			// aapt resource value: 0x7f040032
			public const int repeatCheckinDialogTitle = 2130968626;

			// aapt resource value: 0x7f040033
			public const int scheduleTextView = 2130968627;

			// aapt resource value: 0x7f040034
			public const int settingsTextView = 2130968628;

			// aapt resource value: 0x7f040035
			public const int settings_language = 2130968629;

			static String()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private String()
			{
			}
		}
	}
}
#pragma warning restore 1591
