/*
 * Exercises the profile section: the signed-out state, signing in through the Facebook button,
 * editing and saving the profile, and returning to the main menu. OpenProfile opens Perfil from
 * the side menu and waits for its one toolbar item, the edit pencil, before a test taps it. SignIn
 * taps the native button the renderer made and waits for that button to hide. The FACEBOOK_TOKEN
 * variable set by Run decides which account StandInServer answers with, and one test overrides it.
 * A saved profile is checked both in the app's local database and in the contacts the server
 * holds.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using StandIn;
using VeldeZo;
using VeldeZo.Views;
using Xamarin.Forms;
using Xunit;
using static AppTests.Phone;

namespace AppTests
{
    public class ProfileTests
    {
        static async Task<profile> OpenProfile()
        {
            OpenSection("Perfil");
            var page = await Shown<profile>();
            // The pencil is added after the page appears, so tapping ToolbarItems[0] earlier would
            // find no item.
            await Until(() => page.ToolbarItems.Count == 1, "pencil");
            return page;
        }

        [Fact]
        public Task SignedOutShowsTheButtonAndThePencilSaysUps() => Run(async () =>
        {
            var page = await OpenProfile();
            Assert.True(page.Find<Button>("btnFbLogin").IsVisible);
            Assert.False(page.Find<StackLayout>("info").IsVisible);
            // While signed out, the pencil shows a dialog instead of opening the edit page, and
            // after Ok the profile is still on top.
            Tap(page.ToolbarItems[0]);
            await Answer("Ups! Al parecer no has iniciado sesión, inicia sesión luego edita", "Ok");
            Assert.IsType<profile>(Top);
            // Pushing ProfileEdit directly shows that saving without a signed-in account stays on
            // the edit page even with valid fields.
            var edit = new ProfileEdit();
            await App.GlobalNavigation.PushAsync(edit);
            (edit.Find<Entry>("profileName").Text, edit.Find<Entry>("profileEmail").Text, edit.Find<Entry>("profilePhone").Text) = ("Ana", "ana@correo.example", "55554444");
            Tap(edit.Descendants().OfType<Button>().Single());
            // The fixed wait gives any navigation the save might start time to happen before
            // checking that the edit page is still on top.
            await Task.Delay(500);
            Assert.Same(edit, Top);
        });

        [Fact]
        public Task FacebookSignInShowsTheAccount() => Run(async () =>
        {
            var page = await SignIn();
            // The log line records the permissions the login asked for.
            Assert.Contains("Facebook login (public_profile, email)", Log);
            Assert.True(page.Find<StackLayout>("info").IsVisible);
            Assert.Equal(new Uri("http://img.listings.example/ana-perfil.jpg"), ((UriImageSource)page.Find<Image>("profilePic").Source).Uri);
            Assert.Equal(new[] { "Ana López", "ana.lopez@correo.example", "female" }, new[] { "profileName", "profileEmail", "profileGender" }.Select(n => page.Find<Label>(n).Text));
            var user = await App.db.GetFbUser();
            // The stored user is row 1 of the fresh database and keeps the account id, cover and
            // age range the server returned.
            Assert.Equal((1, "10150001", "http://img.listings.example/ana-portada.jpg", 21), (user.id_FacebookUser, user.Id, user.Cover, user.AgeRange));
        });

        [Fact]
        public Task UnknownTokenLeavesTheProfileSignedOut() => Run(async () =>
        {
            // An account StandInServer does not know, set after Run and before the button is
            // tapped.
            Environment.SetEnvironmentVariable("FACEBOOK_TOKEN", "EAAB-unknown");
            var page = await OpenProfile();
            TapFacebookLogin(page);
            // The login is attempted, as the log shows, yet nothing is stored and the button stays
            // visible.
            await Logged("Facebook login (public_profile, email)");
            Assert.False(await App.db.GetFBProfileDB("EAAB-unknown"));
            Assert.Null(await App.db.GetFbUser());
            Assert.True(page.Find<Button>("btnFbLogin").IsVisible);
        });

        [Fact]
        public Task EditChecksTheFieldsAndStoresThemLocallyAndOnTheServer() => Run(async () =>
        {
            await SignIn();
            var page = await OpenProfile();
            Tap(page.ToolbarItems[0]);
            var edit = await Shown<ProfileEdit>();
            Assert.Equal("Edita tu perfil", edit.Title);
            var entries = new[] { "profileName", "profileEmail", "profilePhone" }.Select(n => edit.Find<Entry>(n)).ToList();
            // The edit page fills its entries after it appears, so the test waits for the name to
            // match the profile before overwriting them.
            await Until(() => entries[0].Text == page.Find<Label>("profileName").Text, "profile loaded");
            entries[1].Text = "ana@";
            // The email entry turns red as soon as its text is an incomplete address, before any
            // save.
            Assert.Equal(Color.Red, entries[1].TextColor);
            // Cases: an empty name, a seven-digit phone, then valid fields. The first two show the
            // missing-field dialog and keep the edit page; the last saves and returns to the
            // profile.
            foreach (var (name, email, phone, saved) in new[] { ("", "ana@correo.example", "55554444", false), ("Ana", "ana@correo.example", "1234567", false), ("Ana María López", "ana.maria@correo.example", "55554444", true) })
            {
                (entries[0].Text, entries[1].Text, entries[2].Text) = (name, email, phone);
                // Each case sets a valid email, which resets the colour to default.
                Assert.Equal(Color.Default, entries[1].TextColor);
                Tap(edit.Descendants().OfType<Button>().Single());
                if (!saved)
                {
                    await Answer("Olvidas algo!", "OK");
                    // The short wait lets a pop show, had the save gone ahead.
                    await Task.Delay(200);
                    Assert.Same(edit, Top);
                }
            }
            await Shown<profile>();
            // The profile labels update after the page returns, so the phone label is polled.
            await Until(() => page.Find<Label>("profilePhone").Text == "55554444", "stored");
            Assert.Equal(new[] { "Ana María López", "ana.maria@correo.example" }, new[] { "profileName", "profileEmail" }.Select(n => page.Find<Label>(n).Text));
            // The server keeps contacts under the account id, and the phone and name it holds must
            // be those of the last save.
            await Until(() => StandInServer.Contacts.TryGetValue("10150001", out var c) && (string)c["Phone"] == "55554444" && (string)c["Name"] == "Ana María López", "sent");
        });

        [Fact]
        public Task GotoMainOpensTheMenuOnPerfil() => Run(async () =>
        {
            var first = RunningApp.MainPage;
            // GotoMain builds a new main page opened on Perfil and points GlobalNavigation at that
            // page's detail navigation.
            App.GotoMain();
            await Shown<profile>();
            Assert.NotSame(first, RunningApp.MainPage);
            Assert.Same(((MasterDetailPage)RunningApp.MainPage).Detail.Navigation, App.GlobalNavigation);
        });
    }
}
