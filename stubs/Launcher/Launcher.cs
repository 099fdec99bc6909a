// Stand-in for what Android does at a tap on the app's icon: it gives the app its personal folder
// (the Documents folder of HOME, where .NET looks for it on Linux), creates the app's Application class (the one marked [Application]), takes its launcher activity
// ([Activity(MainLauncher = true)]) through create, start and resume on the main thread, and keeps
// the app running until it crashes.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Android.App;
using Android.Runtime;
using StandIn;

public static class Launcher
{
    public static Activity Tap(Assembly app, string home)
    {
        Directory.CreateDirectory(Path.Combine(home, "Documents"));
        Environment.SetEnvironmentVariable("HOME", home);
        Activity activity = null;
        MainLooper.Instance.Send(_ =>
        {
            var types = app.GetTypes();
            var application = (Application)Activator.CreateInstance(types.Single(t => t.IsDefined(typeof(ApplicationAttribute))), IntPtr.Zero, JniHandleOwnership.DoNotTransfer);
            application.OnCreate();
            activity = (Activity)Activator.CreateInstance(types.Single(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true));
            activity.PerformCreate(null);
            activity.PerformStart();
            activity.PerformResume();
        }, null);
        return activity;
    }

    static int Main()
    {
        Tap(typeof(VeldeZo.App).Assembly, Path.Combine(AppContext.BaseDirectory, "device"));
        while (MainLooper.Instance.Crash == null)
            Thread.Sleep(500);
        return 1;
    }
}
