/*
 * Android implementation of IDialer, registered with the Xamarin.Forms dependency service by the
 * assembly attribute below. It places phone calls and reads the device's own line number, and each
 * action needs a runtime permission. Both public methods take the current activity from
 * Xamarin.Forms.Forms.Context and check the permission first. If the permission is missing, they
 * may show a rationale Snackbar, then request the permission and return a fallback value at once.
 * They do not wait for the user's answer, so the caller has to retry after the permission is
 * granted.
 */
using Android;
using Android.Content;
using Android.Content.PM;
using Android.Net;
using Android.Support.Design.Widget;
using Android.Support.V4.App;
using Android.Support.V4.Content;
using Android.Telephony;
using Android.Views;
using System.Linq;
using System.Threading.Tasks;
[assembly: Xamarin.Forms.Dependency(typeof(VeldeZo.Android.PhoneDialer))]
namespace VeldeZo.Android
{
    public class PhoneDialer : IDialer
    {

        /// <summary>
        /// Request code passed with both the call and phone-state permission requests.
        /// </summary>
        const int RequestPhoneId = 0;
        readonly string[] PermissionsCall =
        {
          Manifest.Permission.CallPhone
        };
        readonly string[] PermissionsPhone =
        {
          Manifest.Permission.ReadPhoneState
        };

        /// <summary>
        /// Returns true only when CALL_PHONE is granted, the context is non-null and
        /// IsIntentAvailable accepts the ACTION_CALL intent. In that case the call starts straight
        /// away, without the dialer screen.
        /// </summary>
        public Task<bool> DialAsync(string number)
        {
            var context = Xamarin.Forms.Forms.Context;
            var rootView = ((global::Android.App.Activity)Xamarin.Forms.Forms.Context).Window.DecorView;
            global::Android.App.Activity _activity = Xamarin.Forms.Forms.Context as global::Android.App.Activity;

            if (ContextCompat.CheckSelfPermission(context, Manifest.Permission.CallPhone) == Permission.Granted)
            {
                if (context != null)
                {
                    var callIntent = new Intent(Intent.ActionCall);
                    callIntent.SetData(Uri.Parse("tel:" + number));
                    if (IsIntentAvailable(context, callIntent))
                    {
                        context.StartActivity(callIntent);
                        return Task.FromResult(true);

                    }
                }
            }
            // Reached whenever the call was not started. The Snackbar stays until dismissed, and
            // its OK action asks for the permission again.
            if (ActivityCompat.ShouldShowRequestPermissionRationale(_activity, Manifest.Permission.CallPhone))
            {
                Snackbar.Make(rootView,
                                "El acceso a llamadas es necesario para llamar a los vendedores.",
                                Snackbar.LengthIndefinite)
                                .SetAction("OK", v => ActivityCompat.RequestPermissions(_activity, PermissionsCall, RequestPhoneId))
                                .Show();
            }
          
            // Requested whether or not the rationale was shown, so the system dialog may appear
            // beneath the Snackbar.
            ActivityCompat.RequestPermissions(_activity, PermissionsCall, RequestPhoneId);
            return Task.FromResult(false);
        }


        /// <summary>
        /// Returns the SIM's line number, "1" when permission is granted but the number is null or
        /// empty, and "0" when the permission was missing and has just been requested.
        /// </summary>
        public string GetPhoneNumber()
        {
            var context = Xamarin.Forms.Forms.Context;
            var rootView = ((global::Android.App.Activity)Xamarin.Forms.Forms.Context).Window.DecorView;
            global::Android.App.Activity _activity = Xamarin.Forms.Forms.Context as global::Android.App.Activity;


            if (ContextCompat.CheckSelfPermission(context, Manifest.Permission.ReadPhoneState) == Permission.Granted)
            {
                if (context != null)
                {
                    TelephonyManager telephonyManager = context.GetSystemService(Context.TelephonyService) as TelephonyManager;

                    string number = telephonyManager.Line1Number;
                    if (string.IsNullOrEmpty(number))
                    {
                        return "1";
                    }
                    else
                    {
                        return number;
                    }

                }
            }
            if (ActivityCompat.ShouldShowRequestPermissionRationale(_activity, Manifest.Permission.ReadPhoneState))
            {
                Snackbar.Make(rootView,
                                "El acceso a tu numero es necesario para contactar con vendedores.",
                                Snackbar.LengthIndefinite)
                                .SetAction("OK", v => ActivityCompat.RequestPermissions(_activity, PermissionsPhone, RequestPhoneId))
                                .Show();
            }
         
            // Runs on every path that did not return a number above.
            ActivityCompat.RequestPermissions(_activity, PermissionsPhone, RequestPhoneId);
            return "0";
        }
        /// <summary>
        /// Checks whether any service or activity resolves the intent with MatchDefaultOnly. If
        /// none does, it falls back to whether the device has a telephony radio, so a device with
        /// PhoneType.None and no handler yields false.
        /// </summary>
        public static bool IsIntentAvailable(Context context, Intent intent)
        {
            var packageManager = context.PackageManager;
            var available = packageManager.QueryIntentServices(intent, PackageInfoFlags.MatchDefaultOnly)
                .Union(packageManager.QueryIntentActivities(intent, PackageInfoFlags.MatchDefaultOnly)).Any();
            if (available)
                return true;

            var manager = TelephonyManager.FromContext(context);
            return manager.PhoneType != PhoneType.None;
        }

    }
}
