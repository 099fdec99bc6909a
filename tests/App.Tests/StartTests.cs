/*
 * Checks what a start from the icon sets up: push registration with its notification categories
 * and a subscription to general, the current activity, and the Inicio home page. SendStart on the
 * running app then replaces a stale stored device id with the push token, so idDevice matches the
 * token after a later start too.
 */
using System.Linq;
using System.Threading.Tasks;
using Plugin.CurrentActivity;
using Plugin.FirebasePushNotification;
using VeldeZo.Droid;
using VeldeZo.Views;
using Xunit;
using static AppTests.Phone;

namespace AppTests
{
    public class StartTests
    {
        [Fact]
        public Task TapOnTheIconStartsPushAndShowsInicio() => Run(async () =>
        {
            Assert.Contains("Push: initialized with categories message (Reply, Forward); request (Accept, Reject)", Log);
            Assert.Contains("Push: subscribed to general", Log);
            Assert.Equal(CrossFirebasePushNotification.Current.Token, RunningApp.Properties["idDevice"]);
            Assert.IsType<MainActivity>(CrossCurrentActivity.Current.Activity);
            var home = await Shown<pagemenu>();
            Assert.Equal("Inicio", home.Title);
            Assert.Contains("Page: Inicio", Log);
            RunningApp.Properties["idDevice"] = "token-before";
            RunningApp.SendStart();
            Assert.Equal(CrossFirebasePushNotification.Current.Token, RunningApp.Properties["idDevice"]);
        });
    }
}
