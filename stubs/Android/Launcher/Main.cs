// Stand-in for the phone's launcher: starts the activity marked MainLauncher, as Android does when
// the app's icon is tapped, and keeps the process running on its main thread until it is stopped.
using System;
using System.Linq;
using System.Reflection;

static class PhoneLauncher
{
    static void Main()
    {
        var activityType = Assembly.GetExecutingAssembly().GetTypes()
            .First(t => t.GetCustomAttribute<Android.App.ActivityAttribute>()?.MainLauncher == true);
        typeof(Android.App.Activity).GetMethod(nameof(Android.App.Activity.Launch)).MakeGenericMethod(activityType).Invoke(null, null);
        Android.OS.Looper.MainLooper.Join();
    }
}
