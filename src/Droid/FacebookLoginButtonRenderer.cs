/*
 * Android renderer for the shared FacebookLoginButton. A tap on the native button registers this
 * renderer as the login callback and starts a read-permission login for the public profile and
 * e-mail address. A successful result's access token is passed to App.PostSuccessFacebookAction.
 */
using System.Collections.Generic;
using Android.App;
using Android.Content;
using VeldeZo.Droid;
using VeldeZo.GenericClasses;
using Xamarin.Facebook;
using Xamarin.Facebook.Login;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(FacebookLoginButton), typeof(FacebookLoginButtonRenderer))]
namespace VeldeZo.Droid
{
    /// <summary>
    /// A tap signs in through Facebook's login and hands the access token to
    /// App.PostSuccessFacebookAction.
    /// </summary>
    public class FacebookLoginButtonRenderer : ButtonRenderer, IFacebookCallback
    {
        public FacebookLoginButtonRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.Button> e)
        {
            base.OnElementChanged(e);
            // Hooks Click only on first attach, when there is no old element, so swapping elements
            // does not add a second handler to the same native control.
            if (e.OldElement == null)
            {
                Control.Click += (sender, args) =>
                {
                    LoginManager.Instance.RegisterCallback(CallbackManagerFactory.Create(), this);
                    LoginManager.Instance.LogInWithReadPermissions((Activity)Context, new List<string> { "public_profile", "email" });
                };
            }
        }

        public void OnSuccess(Java.Lang.Object result)
        {
            // The null-conditional invoke means nothing happens when no action is set.
            App.PostSuccessFacebookAction?.Invoke(((LoginResult)result).AccessToken.Token);
        }

        public void OnCancel()
        {
        }

        public void OnError(FacebookException error)
        {
        }
    }
}
