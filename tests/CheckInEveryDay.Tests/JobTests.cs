using System.Net.Http;
using System.Text;
using Server;

namespace CheckInEveryDay.Tests;

// One test a job, each run from the start as a user would run it.
public class JobTests
{
    /// <summary>
    /// Same coordinates as PhoneRun's default fix; sent to a phone started without one once it
    /// returns from location settings.
    /// </summary>
    const string Here = "50.45,30.52";

    /// <summary>
    /// Creates a schedule by posting straight to the server instead of through the phone, always
    /// with interval 6 and 2 days. Job09 relies on this post leaving exactly one check-in for the
    /// user, because it reads it with Single.
    /// </summary>
    static void Schedule(string venueId, string userId)
    {
        // Numbers go in as quoted strings, and the keys and values use single quotes.
        var body = "{'venueId':'" + venueId + "','venueName':'','userId':'" + userId + "','interval':'6','days':'2'}";
        using var client = new HttpClient();
        // Blocks on Result because the tests are synchronous; any non-success status fails the
        // calling test at once.
        var response = client.PostAsync(Backend.Url + "/mobile-api/ScheduleAPI", new StringContent(body, Encoding.UTF8, "application/json")).Result;
        Assert.True(response.IsSuccessStatusCode);
    }

    /// <summary>
    /// Expect only looks at output printed since the last Send, so each wait checks the outcome of
    /// the touch just made. The signOut row shows the menu is open before the row is tapped, and
    /// "Name ---" is the heading of the activity that opens.
    /// </summary>
    static void OpenFromMenu(PhoneRun phone, string row, string activity)
    {
        phone.Expect("[buttonshowmenu]");
        phone.Send("tap buttonshowmenu");
        phone.Expect("[signOut]");
        phone.Send("tap " + row);
        phone.Expect(activity + " ---");
    }

    [Fact]
    public void Job01_StartOffline_ShowsTheNeedInternetDialog_OkClosesTheApp()
    {
        // PHONE_OFFLINE makes the phone start with no connection; pressing OK must end the
        // process.
        using var phone = new PhoneRun(offline: true);
        phone.Expect("You need an internet connection");
        phone.Send("press OK");
        phone.Expect("*** app ended");

        // A fresh run gets a new data directory. The screen must begin with the login activity and
        // show the sign-in web page, not a loading state. StartsWith works because Expect splits
        // the output on lines starting with "--- ".
        using var online = new PhoneRun();
        var screen = online.Expect("(web: https://foursquare.com/oauth2/authenticate");
        Assert.StartsWith("LogInActivity", screen);
        Assert.DoesNotContain("(loading)", screen);
    }

    [Fact]
    public void Job02_StartWithSavedToken_AcceptedGoesToVenues_RefusedGoesToSignIn()
    {
        // Two data directories are kept: one holding an accepted sign-in and one from a sign-in
        // the server refused.
        string accepted, refused;
        using (var phone = PhoneRun.SignedIn("token4"))
        {
            accepted = phone.DataDir;
        }
        using (var phone = new PhoneRun())
        {
            phone.Expect("LogInActivity");
            phone.Send("open http://backend.example/callback?code=revoked");
            phone.Expect("Could not reach the service");
            refused = phone.DataDir;
        }

        // Restarting on the same directory tests what was stored. Printed covers all output, so
        // the login screen must never appear, not just be absent from the last screen.
        using (var again = new PhoneRun(dataDir: accepted))
        {
            again.Expect("#0 Cafe Central");
            Assert.DoesNotContain("LogInActivity", again.Printed);
        }
        using (var again = new PhoneRun(dataDir: refused))
        {
            again.Expect("LogInActivity");
        }
    }

    [Fact]
    public void Job03_NoLocation_CancelCloses_SettingsThenBackRestartsTheStart()
    {
        using (var phone = PhoneRun.SignedInWithoutFix("token4"))
        {
            // With no fix, PHONE_FIX is unset; this wait allows 30 seconds instead of the default
            // 20.
            phone.Expect("No location", 30);
            phone.Send("press Cancel");
            phone.Expect("*** app ended");
        }
        using (var phone = PhoneRun.SignedInWithoutFix("token4"))
        {
            phone.Expect("No location", 30);
            phone.Send("press Settings");
            phone.Expect("android.settings.LOCATION_SOURCE_SETTINGS ---");
            // The fix is supplied while the settings screen is open, so coming back restarts the
            // start with a location and reaches the venue list.
            phone.Send("fix " + Here);
            phone.Send("back");
            phone.Expect("#0 Cafe Central");
        }
    }

    [Fact]
    public void Job04_SignIn_KnownTokenGoesOn_RefusedTokenShowsTheErrorDialog()
    {
        using (var phone = PhoneRun.SignedIn("token4"))
        {
            phone.Expect("#0 Cafe Central");
        }
        using (var phone = new PhoneRun())
        {
            phone.Expect("LogInActivity");
            phone.Send("open http://backend.example/callback?code=nobody");
            phone.Expect("Could not reach the service");
            phone.Send("press OK");
            phone.Expect("*** app ended");
        }
    }

    [Fact]
    public void Job05_VenuesNearTheFix_NearestFirst_NoneShowsNoResults()
    {
        using (var phone = PhoneRun.SignedIn("token4"))
        {
            // At the default fix the nearest venue is #0 and a distant one is left out. At
            // 48.0,20.0 nothing is near, and at 49.84,24.03 a different venue comes first.
            var screen = phone.Expect("#0 Cafe Central | 1 Main Street");
            Assert.Contains("#1 Book Shop | 7 Market Square", screen);
            Assert.DoesNotContain("Airport Cafe", screen);
            Assert.DoesNotContain("No results", screen);
        }
        using (var phone = PhoneRun.SignedIn("token4", "48.0,20.0"))
        {
            var screen = phone.Expect("No results");
            Assert.DoesNotContain("#0", screen);
        }
        using (var phone = PhoneRun.SignedIn("token4", "49.84,24.03"))
        {
            phone.Expect("#0 Village Well");
        }
    }

    [Fact]
    public void Job06_Search_ShowsTheMatches_LeavingShowsTheNearbyListOnce()
    {
        using var phone = PhoneRun.SignedIn("token4");
        // "#8 " means at least nine rows are shown; the trailing space keeps it from matching a
        // longer number.
        phone.Expect("#8 ");
        phone.Send("search cafe");
        var screen = phone.Expect("#1 Cafe Riverside");
        Assert.Contains("#0 Cafe Central", screen);
        // The search yields exactly two rows. After leaving, #8 without #9 shows the nearby list
        // was loaded once and not appended twice.
        Assert.DoesNotContain("#2", screen);

        phone.Send("leave");
        screen = phone.Expect("#8 ");
        Assert.DoesNotContain("#9", screen);
        Assert.Contains("#2 Market Hall", screen);
    }

    [Fact]
    public void Job07_ScheduleAVenue_PostsTheChosenIntervalAndDays_RefusedShowsTheDialog()
    {
        using var phone = PhoneRun.SignedIn("token1");
        phone.Expect("#2 Market Hall");
        phone.Send("row 2");
        phone.Expect("Start automatic check-ins here?");
        phone.Send("press Yes");
        // The first picker offers 3 to 24 and the second 1 to 7. The picked 6 and 2 must reach the
        // server as Delay 6.0 and Days 2.
        phone.Expect("(picker 3-24:");
        phone.Send("pick 6");
        phone.Send("press Yes");
        phone.Expect("(picker 1-7:");
        phone.Send("pick 2");
        phone.Send("press Yes");
        Assert.Contains("#0 Market Hall", phone.Expect("ScheduleListActivity ---"));
        phone.Expect("| 6 | 1");
        var schedule = StandInServer.Schedules.Single(s => s.UserId == "u1" && s.Venue.Id == "v2");
        Assert.Equal((6.0, 2), (schedule.Delay, schedule.Days));

        phone.Send("back");
        phone.Expect("VenueListActivity ---");
        // Removing venue v3 from the server makes scheduling row 3 fail. The three Yes presses go
        // through the question and both pickers with their default values. The venue is put back
        // in finally for later tests.
        var library = StandInServer.Venues.Single(v => v.Id == "v3");
        StandInServer.Venues.Remove(library);
        try
        {
            phone.Send("row 3");
            phone.Send("press Yes");
            phone.Send("press Yes");
            phone.Send("press Yes");
            phone.Expect("The venue could not be scheduled.");
        }
        finally
        {
            StandInServer.Venues.Add(library);
        }
    }

    [Fact]
    public void Job08_Schedule_RestartAsksThenPostsTheNewValues_DeleteRemovesTheRow()
    {
        // The schedule for u2 is created on the server, so the phone's schedule list shows it
        // dated today.
        Schedule("v6", "u2");
        using var phone = PhoneRun.SignedIn("token2");
        OpenFromMenu(phone, "schedule", "ScheduleListActivity");
        var screen = phone.Expect("toast: Long click a venue for options");
        Assert.Contains("#0 Book Shop | " + DateTime.Now.ToLongDateString() + " | 6 | 1", screen);

        phone.Send("hold 0");
        phone.Expect("+ menu: Book Shop");
        // Menu item 0 restarts the schedule and item 1 deletes it. Restarting asks first, then
        // posts the picked 9 and 3.
        phone.Send("choose 0");
        phone.Expect("Check-ins have already been made here. Start again?");
        phone.Send("press Yes");
        phone.Send("pick 9");
        phone.Send("press Yes");
        phone.Send("pick 3");
        phone.Send("press Yes");
        phone.Expect("#0 Book Shop | " + DateTime.Now.ToLongDateString() + " | 9 | 2");
        Assert.Equal(3, StandInServer.Schedules.Single(s => s.UserId == "u2").Days);

        phone.Send("hold 0");
        phone.Send("choose 1");
        Assert.Contains("toast: Check-in deleted", phone.Expect("No results"));

        // Scheduling again must leave a single row. The server's schedules for u2 are then
        // removed, so the next delete fails with the dialog, and no u2 schedule is left for later
        // tests.
        Schedule("v6", "u2");
        OpenFromMenu(phone, "schedule", "ScheduleListActivity");
        Assert.DoesNotContain("#1", phone.Expect("#0 Book Shop"));
        StandInServer.Schedules.RemoveAll(s => s.UserId == "u2");
        phone.Send("hold 0");
        phone.Send("choose 1");
        phone.Expect("The schedule could not be changed.");
    }

    [Fact]
    public void Job09_History_ListsTheCheckinsMade_NoneShowsNoResults()
    {
        using (var phone = PhoneRun.SignedIn("token4"))
        {
            OpenFromMenu(phone, "history", "CheckinListActivity");
            phone.Expect("No results");
        }
        Schedule("v5", "u3");
        // Created is converted to local time because the row shows the phone's local long date and
        // short time.
        var made = StandInServer.Checkins.Single(c => c.Schedule.UserId == "u3").Created.ToLocalTime();
        using (var phone = PhoneRun.SignedIn("token3"))
        {
            OpenFromMenu(phone, "history", "CheckinListActivity");
            var screen = phone.Expect("#0 Central Park | " + made.ToLongDateString() + " " + made.ToShortTimeString());
            Assert.DoesNotContain("#1", screen);
        }
    }

    [Fact]
    public void Job10_Settings_ChoosingAnotherLanguageStoresItAndReopensTheScreen()
    {
        using var phone = PhoneRun.SignedIn("token4");
        OpenFromMenu(phone, "settings", "SettingsActivity");
        phone.Expect("#0 Language | Russian");
        phone.Send("row 0");
        phone.Expect("| 0 (*) Russian");
        phone.Send("choose 2");
        phone.Expect("| 2 (*) Korean");
        phone.Send("press Yes");
        phone.Expect("#0 Language | Korean");
        // The chosen index, not the language name, is stored under "lang" in the app's shared
        // preferences file in the data directory.
        Assert.Contains("<string name=\"lang\">2</string>", File.ReadAllText(Path.Combine(phone.DataDir, "shared_prefs", "Check-InEveryday.xml")));
    }

    [Fact]
    public void Job11_SideMenu_ShowsTheUser_OpensTheScreens_SignOutAsksThenForgetsTheToken()
    {
        using var phone = PhoneRun.SignedIn("token4");
        phone.Expect("[buttonshowmenu]");
        phone.Send("tap venues");
        phone.Expect("? ");
        phone.Send("tap buttonshowmenu");
        var screen = phone.Expect("Taras Bondar");
        Assert.Contains("(image 65x65)", screen);
        Assert.Contains("[venues] Venues | (image right)", screen);
        phone.Send("tap schedule");
        phone.Expect("ScheduleListActivity ---");
        // With the menu open over the schedule screen, tapping signOut keeps that activity and
        // shows a confirmation. No must leave the token in place, and only Yes returns to login.
        OpenFromMenu(phone, "signOut", "ScheduleListActivity");
        Assert.Contains("[schedule] Schedule | (image right)", phone.Expect("Do you want to sign out?"));
        phone.Send("press No");
        phone.Send("tap signOut");
        phone.Send("press Yes");
        phone.Expect("LogInActivity ---");
        phone.Send("quit");

        // A new run on the same directory must land on login, which shows the token was removed
        // from storage.
        using var again = new PhoneRun(dataDir: phone.DataDir);
        again.Expect("LogInActivity ---");
    }

    [Fact]
    public void Job12_CrashReport_AnUnhandledErrorIsPostedBeforeTheAppStops()
    {
        // Reports are counted before the run so that only reports posted during this test are
        // checked.
        var before = StandInServer.Reports.Count;
        using var phone = PhoneRun.SignedIn("token4");
        phone.Expect("#0 Cafe Central");
        var user = StandInServer.Users.Single(u => u.Id == "u4");
        // Removing user u4 on the server makes the phone's next request fail with an unhandled
        // HttpRequestException. The process must post exactly one report naming it before it
        // stops; the user is restored in finally.
        StandInServer.Users.Remove(user);
        try
        {
            phone.Send("search cafe");
            phone.Expect("*** app stopped: System.Net.Http.HttpRequestException", 30);
        }
        finally
        {
            StandInServer.Users.Add(user);
        }
        Assert.Contains("HttpRequestException", Assert.Single(StandInServer.Reports.Skip(before)));
    }
}
