using System.Diagnostics;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.AspNetCore.Builder;
using Server;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CheckInEveryDay.Tests;

// The stand-in server, started once for all tests.
public static class Backend
{
    static WebApplication _app;

    public static string Url
    {
        get
        {
            _app ??= StandInServer.Start("http://127.0.0.1:0");
            return _app.Urls.First();
        }
    }
}

// The app on the stand-in phone in its own process, started as the start command starts it,
// driven by its touches.
public sealed class PhoneRun : IDisposable
{
    readonly Process _process;
    readonly StringBuilder _output = new StringBuilder();
    int _mark;

    public string DataDir { get; }

    public PhoneRun(string fix = "50.45,30.52", bool offline = false, string dataDir = null)
    {
        DataDir = dataDir ?? Directory.CreateTempSubdirectory("phone").FullName;
        var info = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Phone.dll"))
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
        };
        info.Environment["CHECKIN_SERVER"] = Backend.Url;
        info.Environment["PHONE_DATA"] = DataDir;
        if (fix != null) info.Environment["PHONE_FIX"] = fix;
        if (offline) info.Environment["PHONE_OFFLINE"] = "1";
        _process = Process.Start(info);
        _process.OutputDataReceived += (s, e) => { lock (_output) _output.AppendLine(e.Data); };
        _process.ErrorDataReceived += (s, e) => { };
        _process.BeginOutputReadLine();
        _process.BeginErrorReadLine();
    }

    // Starts the app and signs in with the token, waiting for the venue list.
    public static PhoneRun SignedIn(string token, string fix = "50.45,30.52")
    {
        return SignIn(new PhoneRun(fix), token, "VenueListActivity");
    }

    // Starts the app with no location fix and signs in with the token.
    public static PhoneRun SignedInWithoutFix(string token)
    {
        return SignIn(new PhoneRun(null), token, "MainActivity ---");
    }

    static PhoneRun SignIn(PhoneRun phone, string token, string next)
    {
        phone.Expect("LogInActivity");
        phone.Send("open http://backend.example/callback?code=" + token);
        phone.Expect(next);
        return phone;
    }

    public string Printed
    {
        get { lock (_output) return _output.ToString(); }
    }

    public void Send(string touch)
    {
        lock (_output) _mark = _output.Length;
        _process.StandardInput.WriteLine(touch);
    }

    // Waits until a screen printed since the last touch holds the text, and returns that screen.
    public string Expect(string text, int seconds = 20)
    {
        var until = DateTime.Now.AddSeconds(seconds);
        while (DateTime.Now < until)
        {
            Thread.Sleep(100);
            string since;
            lock (_output) since = _output.ToString(_mark, _output.Length - _mark);
            var screen = Regex.Split(since, "^--- ", RegexOptions.Multiline).Reverse().FirstOrDefault(s => s.Contains(text));
            if (screen != null) return screen;
        }
        lock (_output) Assert.Fail($"no screen with \"{text}\" after the last touch:\n{_output.ToString(_mark, _output.Length - _mark)}");
        return null;
    }

    public void Dispose()
    {
        if (!_process.HasExited) _process.Kill();
        _process.WaitForExit();
    }
}
