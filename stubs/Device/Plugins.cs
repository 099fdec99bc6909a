// Stand-ins for the plugins that NuGet does not serve here: Plugin.CurrentActivity,
// Plugin.FirebasePushNotification (this install's token, topics, events) and Plugin.Share (the
// device's share sheet). What they would send to the device is written to the device log.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Plugin.FirebasePushNotification.Abstractions;
using Plugin.Share.Abstractions;
using StandIn;

namespace Plugin.CurrentActivity
{
    public class CurrentActivityImplementation
    {
        public Android.App.Activity Activity { get; set; }
    }

    public static class CrossCurrentActivity
    {
        public static CurrentActivityImplementation Current { get; } = new CurrentActivityImplementation();
    }
}

namespace Plugin.FirebasePushNotification.Abstractions
{
    public enum NotificationActionType { Default, AuthenticationRequired, Foreground, Destructive }

    public class NotificationUserAction
    {
        /// <summary>
        /// This stub keeps only the id and drops the title, type and icon, which the plugin's class
        /// exposes as properties.
        /// </summary>
        public NotificationUserAction(string id, string title, NotificationActionType type = NotificationActionType.Default, string icon = "")
        {
            Id = id;
        }

        public string Id { get; }
    }

    public class NotificationUserCategory
    {
        public NotificationUserCategory(string category, List<NotificationUserAction> actions)
        {
            Category = category;
            Actions = actions;
        }

        public string Category { get; }
        public List<NotificationUserAction> Actions { get; }
    }

    public class FirebasePushNotificationTokenEventArgs : EventArgs
    {
        public string Token { get; set; }
    }

    public class FirebasePushNotificationDataEventArgs : EventArgs
    {
        public IDictionary<string, object> Data { get; set; }
    }
}

namespace Plugin.FirebasePushNotification
{
    public class FirebasePushNotification
    {
        /// <summary>This install's registration token.</summary>
        public string Token { get; } = Guid.NewGuid().ToString("N");

        /// <summary>
        /// This stub never raises either event, whereas the plugin raises them when Firebase issues
        /// a new token or a notification arrives.
        /// </summary>
        public event EventHandler<FirebasePushNotificationTokenEventArgs> OnTokenRefresh;
        public event EventHandler<FirebasePushNotificationDataEventArgs> OnNotificationReceived;

        public void Subscribe(string topic) => DeviceLog.Write("Push: subscribed to " + topic);
    }

    public static class CrossFirebasePushNotification
    {
        public static FirebasePushNotification Current { get; } = new FirebasePushNotification();
    }

    public static class FirebasePushNotificationManager
    {
        public static void Initialize(Android.Content.Context context, NotificationUserCategory[] notificationCategories, bool autoRegistration = true, bool autoCancel = true)
        {
            var categories = notificationCategories.Select(c => $"{c.Category} ({string.Join(", ", c.Actions.Select(a => a.Id))})");
            DeviceLog.Write($"Push: initialized with categories {string.Join("; ", categories)}");
        }
    }
}

namespace Plugin.Share.Abstractions
{
    public class ShareMessage
    {
        public string Title { get; set; }
        public string Text { get; set; }
        public string Url { get; set; }
    }

    public class ShareOptions
    {
        public string ChooserTitle { get; set; }
    }
}

namespace Plugin.Share
{
    public class ShareImplementation
    {
        /// <summary>
        /// This stub only logs the message and reports success, whereas the plugin opens Android's
        /// share chooser.
        /// </summary>
        public Task<bool> Share(ShareMessage message, ShareOptions options = null)
        {
            DeviceLog.Write($"Share ({options?.ChooserTitle}): {message.Title} | {message.Text} | {message.Url}");
            return Task.FromResult(true);
        }
    }

    public static class CrossShare
    {
        public static bool IsSupported => true;
        public static ShareImplementation Current { get; } = new ShareImplementation();
    }
}
