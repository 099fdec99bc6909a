// Stand-in for the Android API (Mono.Android and the support libraries) that the app calls: a phone
// with a dialer. Application and Activity run their lifecycle and the registered lifecycle callbacks;
// started activities, snackbars and permission answers are written to the device log.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using StandIn;

namespace Android
{
    public static class Manifest
    {
        public static class Permission
        {
            public const string CallPhone = "android.permission.CALL_PHONE";
            public const string ReadPhoneState = "android.permission.READ_PHONE_STATE";
        }
    }
}

namespace Android.Runtime
{
    public enum JniHandleOwnership { DoNotTransfer, TransferLocalRef, TransferGlobalRef }
}

namespace Android.OS
{
    public class Bundle
    {
    }
}

namespace Android.Net
{
    public class Uri
    {
        readonly string _text;
        Uri(string text) { _text = text; }
        public static Uri Parse(string text) => new Uri(text);
        public override string ToString() => _text;
    }
}

namespace Android.Content
{
    using Android.Content.PM;
    using Android.Telephony;

    public abstract class Context
    {
        public const string TelephonyService = "phone";

        public PackageManager PackageManager { get; } = new PackageManager();

        public virtual void StartActivity(Intent intent) => DeviceLog.Write($"StartActivity: {intent.Action} {intent.Data}");

        /// <summary>
        /// Only the "phone" name gives a service in this stub, and any other name gives null,
        /// whereas Android returns the matching system service for each name it knows.
        /// </summary>
        public object GetSystemService(string name) => name == TelephonyService ? new TelephonyManager() : null;
    }

    public class Intent
    {
        public const string ActionCall = "android.intent.action.CALL";

        public Intent(string action) { Action = action; }
        public string Action { get; }
        public Android.Net.Uri Data { get; private set; }

        public Intent SetData(Android.Net.Uri data)
        {
            Data = data;
            return this;
        }
    }
}

namespace Android.Content.PM
{
    public enum Permission { Denied = -1, Granted = 0 }

    [Flags]
    public enum PackageInfoFlags { MatchDefaultOnly = 0x10000 }

    public class ResolveInfo
    {
    }

    /// <summary>The phone has a dialer: it alone answers ACTION_CALL.</summary>
    public class PackageManager
    {
        /// <summary>
        /// The flags are ignored in this stub; on Android, MatchDefaultOnly limits matches to
        /// activities that accept the default category.
        /// </summary>
        public IList<ResolveInfo> QueryIntentActivities(Content.Intent intent, PackageInfoFlags flags) =>
            intent.Action == Content.Intent.ActionCall ? new List<ResolveInfo> { new ResolveInfo() } : new List<ResolveInfo>();

        public IList<ResolveInfo> QueryIntentServices(Content.Intent intent, PackageInfoFlags flags) => new List<ResolveInfo>();
    }
}

namespace Android.Telephony
{
    public enum PhoneType { None, Gsm, Cdma, Sip }

    /// <summary>The SIM's number comes from the PHONE_NUMBER setting.</summary>
    public class TelephonyManager
    {
        /// <summary>
        /// Gives an empty string when the setting is absent, where Android gives null when the
        /// number is unavailable.
        /// </summary>
        public string Line1Number => Environment.GetEnvironmentVariable("PHONE_NUMBER") ?? "";
        public PhoneType PhoneType => PhoneType.Gsm;
        public static TelephonyManager FromContext(Content.Context context) => new TelephonyManager();
    }
}

namespace Android.Views
{
    public class View
    {
        public View(Content.Context context) { Context = context; }
        public Content.Context Context { get; }
    }

    public class Window
    {
        public Window(Content.Context context) { DecorView = new View(context); }
        public View DecorView { get; }
    }
}

namespace Android.Widget
{
    public class Button : Views.View
    {
        public Button(Content.Context context) : base(context) { }
        public event EventHandler Click;
        /// <summary>
        /// Returns true even when there is no Click handler, unlike Android, whose performClick
        /// returns false when no click listener is set.
        /// </summary>
        public bool PerformClick()
        {
            Click?.Invoke(this, EventArgs.Empty);
            return true;
        }
    }
}

namespace Android.App
{
    using Android.Content;
    using Android.OS;
    using Android.Runtime;

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ApplicationAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public bool MainLauncher { get; set; }
    }

    public class Application : Context
    {
        readonly List<IActivityLifecycleCallbacks> _callbacks = new List<IActivityLifecycleCallbacks>();

        public interface IActivityLifecycleCallbacks
        {
            void OnActivityCreated(Activity activity, Bundle savedInstanceState);
            void OnActivityDestroyed(Activity activity);
            void OnActivityPaused(Activity activity);
            void OnActivityResumed(Activity activity);
            void OnActivitySaveInstanceState(Activity activity, Bundle outState);
            void OnActivityStarted(Activity activity);
            void OnActivityStopped(Activity activity);
        }

        public Application(IntPtr handle, JniHandleOwnership transfer)
        {
            Context = this;
        }

        public static Context Context { get; private set; }

        public static System.Threading.SynchronizationContext SynchronizationContext => MainLooper.Instance;

        public virtual void OnCreate() { }

        public virtual void OnTerminate() { }

        public void RegisterActivityLifecycleCallbacks(IActivityLifecycleCallbacks callback) => _callbacks.Add(callback);

        public void UnregisterActivityLifecycleCallbacks(IActivityLifecycleCallbacks callback) => _callbacks.Remove(callback);

        internal void Dispatch(Action<IActivityLifecycleCallbacks> call) => _callbacks.ToList().ForEach(call);
    }

    /// <summary>Perform* are what the system calls to move an activity through its lifecycle.</summary>
    public class Activity : Context
    {
        public Activity() { Window = new Android.Views.Window(this); }

        public Android.Views.Window Window { get; }

        public Application Application => Application.Context as Application;

        public void PerformCreate(Bundle bundle) => OnCreate(bundle);
        public void PerformStart() => OnStart();
        public void PerformResume() => OnResume();

        protected virtual void OnCreate(Bundle savedInstanceState) => Application?.Dispatch(c => c.OnActivityCreated(this, savedInstanceState));
        protected virtual void OnStart() => Application?.Dispatch(c => c.OnActivityStarted(this));
        protected virtual void OnResume() => Application?.Dispatch(c => c.OnActivityResumed(this));
    }
}

namespace Android.Support.V4.Content
{
    using Android.Content.PM;

    public static class ContextCompat
    {
        public static Permission CheckSelfPermission(Android.Content.Context context, string permission) =>
            Permissions.Granted.Contains(permission) ? Permission.Granted : Permission.Denied;
    }

    /// <summary>
    /// Runtime permissions of the installed app: the user's answer, granted only when the app's
    /// manifest (the AndroidManifest.xml resource of the application's assembly) declares it.
    /// </summary>
    internal static class Permissions
    {
        internal static readonly HashSet<string> Granted = new HashSet<string>();
        internal static readonly HashSet<string> DeniedBefore = new HashSet<string>();

        internal static bool Declared(string permission)
        {
            using (var manifest = Android.App.Application.Context.GetType().Assembly.GetManifestResourceStream("AndroidManifest.xml"))
            {
                XNamespace android = "http://schemas.android.com/apk/res/android";
                return manifest != null && XDocument.Load(manifest).Descendants("uses-permission")
                    .Any(p => (string)p.Attribute(android + "name") == permission);
            }
        }
    }
}

namespace Android.Support.V4.App
{
    using Android.Support.V4.Content;

    public static class ActivityCompat
    {
        public static bool ShouldShowRequestPermissionRationale(Android.App.Activity activity, string permission) =>
            Permissions.DeniedBefore.Contains(permission);

        /// <summary>
        /// Decides each permission at once, never reports back and ignores requestCode, whereas
        /// Android asks asynchronously and delivers the answers to the activity's
        /// OnRequestPermissionsResult.
        /// </summary>
        public static void RequestPermissions(Android.App.Activity activity, string[] permissions, int requestCode)
        {
            foreach (var permission in permissions)
            {
                var granted = !DeviceUser.DenyPermissions && Permissions.Declared(permission);
                (granted ? Permissions.Granted : Permissions.DeniedBefore).Add(permission);
                DeviceLog.Write($"Permission {permission}: {(granted ? "granted" : "denied")}");
            }
        }
    }
}

namespace Android.Support.Design.Widget
{
    public class Snackbar
    {
        public const int LengthIndefinite = -2;
        string _text, _action;

        public static Snackbar Make(Android.Views.View view, string text, int duration) => new Snackbar { _text = text };

        /// <summary>
        /// The click action is dropped in this stub, so it never runs; the support library calls it
        /// when the action is tapped.
        /// </summary>
        public Snackbar SetAction(string text, Action<Android.Views.View> click)
        {
            _action = text;
            return this;
        }

        public void Show() => DeviceLog.Write($"Snackbar: {_text} [{_action}]");
    }
}
