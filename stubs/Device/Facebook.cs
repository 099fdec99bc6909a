// Stand-in for the Facebook SDK's login (Xamarin.Facebook). Sign-in services are not rebuilt: a
// login hands back the access token of the test account named by the FACEBOOK_TOKEN setting, or an
// error when no account is set.
using System;
using System.Collections.Generic;
using StandIn;

namespace Java.Lang
{
    public class Object
    {
    }
}

namespace Xamarin.Facebook
{
    public interface ICallbackManager
    {
    }

    public static class CallbackManagerFactory
    {
        public static ICallbackManager Create() => new CallbackManager();
        class CallbackManager : ICallbackManager { }
    }

    public interface IFacebookCallback
    {
        void OnCancel();
        void OnError(FacebookException error);
        void OnSuccess(Java.Lang.Object result);
    }

    public class FacebookException : Exception
    {
        public FacebookException(string message) : base(message) { }
    }

    public class AccessToken
    {
        public string Token { get; set; }
    }
}

namespace Xamarin.Facebook.Login
{
    public class LoginResult : Java.Lang.Object
    {
        public AccessToken AccessToken { get; set; }
    }

    public class LoginManager
    {
        IFacebookCallback _callback;

        public static LoginManager Instance { get; } = new LoginManager();

        public void RegisterCallback(ICallbackManager callbackManager, IFacebookCallback callback) => _callback = callback;

        /// <summary>
        /// Shows no login screen and posts the result straight to the last registered callback,
        /// unlike the SDK, which needs OnActivityResult forwarded through the callback manager.
        /// </summary>
        public void LogInWithReadPermissions(Android.App.Activity activity, ICollection<string> permissions)
        {
            var token = Environment.GetEnvironmentVariable("FACEBOOK_TOKEN");
            DeviceLog.Write($"Facebook login ({string.Join(", ", permissions)})");
            MainLooper.Instance.Post(_ =>
            {
                if (string.IsNullOrEmpty(token))
                    _callback?.OnError(new FacebookException("No account"));
                else
                    _callback?.OnSuccess(new LoginResult { AccessToken = new AccessToken { Token = token } });
            }, null);
        }
    }
}
