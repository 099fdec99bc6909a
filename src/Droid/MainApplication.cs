/*
 * Android Application subclass that sets up Firebase push notifications when the process starts
 * and keeps the CurrentActivity plugin pointed at the latest activity. It does this by registering
 * itself for activity lifecycle callbacks in OnCreate.
 */
using Android.App;
using Android.OS;
using Android.Runtime;
using Plugin.CurrentActivity;
using Plugin.FirebasePushNotification;
using Plugin.FirebasePushNotification.Abstractions;
using System.Collections.Generic;

namespace VeldeZo.Droid
{
    [Application]
    public class MainApplication : Application, Application.IActivityLifecycleCallbacks
    {
        /// <summary>
        /// JNI constructor that Xamarin.Android requires in order to wrap the Java-side application
        /// instance.
        /// </summary>
        public MainApplication(System.IntPtr handle, JniHandleOwnership transfer)
          :base(handle, transfer)
        {
        }

        public override void OnCreate()
        {
            base.OnCreate();
            RegisterActivityLifecycleCallbacks(this);

    
            // Declares two notification categories, "message" and "request", each with two
            // actions. With autoRegistration false, token registration is left to a later call,
            // and autoCancel dismisses a notification once it is tapped.
            FirebasePushNotificationManager.Initialize(this, new NotificationUserCategory[]
            {
                new NotificationUserCategory (
        "message",
        new List<NotificationUserAction> {
            new NotificationUserAction ("Reply", "Reply", NotificationActionType.Foreground),
            new NotificationUserAction ("Forward", "Forward", NotificationActionType.Foreground)
        }),
       new NotificationUserCategory (
        "request",
        new List<NotificationUserAction> {
            new NotificationUserAction ("Accept", "Accept", NotificationActionType.Default, "check"),
            new NotificationUserAction ("Reject", "Reject", NotificationActionType.Default, "cancel")
        })
            }, autoRegistration: false, autoCancel: true);

            CrossFirebasePushNotification.Current.OnNotificationReceived += (s, p) =>
            {
                
            };

        }

        public override void OnTerminate()
        {
            base.OnTerminate();
            UnregisterActivityLifecycleCallbacks(this);

        }

        public void OnActivityCreated(Activity activity, Bundle savedInstanceState)
        {
            // Created, started and resumed all update the tracked activity, so the plugin follows
            // whichever activity most recently reached one of these states.
            CrossCurrentActivity.Current.Activity = activity;
        }

        public void OnActivityDestroyed(Activity activity)
        {
        }

        public void OnActivityPaused(Activity activity)
        {
        }

        public void OnActivityResumed(Activity activity)
        {
            CrossCurrentActivity.Current.Activity = activity;
        }

        public void OnActivitySaveInstanceState(Activity activity, Bundle outState)
        {
        }

        public void OnActivityStarted(Activity activity)
        {
            CrossCurrentActivity.Current.Activity = activity;
        }

        public void OnActivityStopped(Activity activity)
        {
        }
    }
}
