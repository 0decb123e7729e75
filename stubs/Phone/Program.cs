// Stand-in for the phone's start: runs the app's MainLauncher activity on the stand-in phone, touches from stdin, screens to stdout.
using System;
using System.Linq;
using System.Reflection;
using Android.App;

static class Program
{
    static int Main()
    {
        var launcher = typeof(CheckInEveryDay.Resource).Assembly.GetTypes()
            .First(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
        return StandIn.Phone.Run(launcher, Console.In, Console.Out);
    }
}
