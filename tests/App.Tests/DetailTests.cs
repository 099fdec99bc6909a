using System;
using System.Linq;
using System.Threading.Tasks;
using StandIn;
using VeldeZo;
using VeldeZo.GenericClasses;
using VeldeZo.Views;
using Xamarin.Forms;
using Xunit;
using static AppTests.Phone;

namespace AppTests
{
    public class DetailTests
    {
        /// <summary>Opens the listing at the row of the category list from Inicio and waits for its detail.</summary>
        static async Task<itemdetail> OpenListing(string categoryButton, int row)
        {
            OpenSection("Inicio");
            Tap((await Shown<pagemenu>()).Find<Button>(categoryButton));
            var list = (await Shown<listitems>()).Find<ListView>("TCItemView");
            // The row is tapped only once ItemsSource has been set, because tapping before the
            // list has rows would have nothing to open.
            await Until(() => list.ItemsSource != null, "listings");
            Tap(list, row);
            var detail = await Shown<itemdetail>();
            // The favourite icon's source is recorded as first shown so the next step can wait for
            // it to change. This helper treats that change as the sign that the detail has loaded,
            // and the tests that check prices, images or isliked straight afterwards rely on that
            // wait.
            var favIcon = detail.Find<Image>("BtnFav").Source;
            await Until(() => detail.Find<Image>("BtnFav").Source != favIcon, "detail loaded");
            return detail;
        }

        /// <summary>
        /// Single throws when no descendant Button has exactly this text, or when several do. A
        /// renamed or duplicated button therefore fails the test here rather than later.
        /// </summary>
        static Button Button(Page page, string text) => page.Descendants().OfType<Button>().Single(b => b.Text == text);

        /// <summary>
        /// Returns the URI text of a UriImageSource, or otherwise the file name of a
        /// FileImageSource. Any other source type makes the cast throw, and a null source throws on
        /// the File read.
        /// </summary>
        static string Source(Image image) => (image.Source as UriImageSource)?.Uri.ToString() ?? ((FileImageSource)image.Source).File;

        [Fact]
        public Task DetailShowsPricesImagesCompanyAndReadsThePhoneNumberOnce() => Run(async () =>
        {
            var detail = await OpenListing("btn", 0);
            Assert.Equal("Precio: Q950,000.00", detail.Find<Label>("precio").Text);
            Assert.Equal("Enganche: Q95,000.00", detail.Find<Label>("enganche").Text);
            Assert.Equal(new[] { "101-1", "101-2", "101-3" }.Select(i => $"http://img.listings.example/{i}.jpg"), new[] { "fimage1", "fimage2", "fimage3" }.Select(n => Source(detail.Find<Image>(n))));
            Assert.Equal("http://img.listings.example/empresa-1.jpg", Source(detail.Find<Image>("BussinesImage")));
            Assert.Equal("iconoempty.png", Source(detail.Find<Image>("BtnFav")));
            // The first detail stores PhoneNumber as "0" and logs one READ_PHONE_STATE grant.
            // Opening a second listing must leave the value alone and add no second log line, so
            // the permission is asked for once per install.
            Assert.Equal("0", RunningApp.Properties["PhoneNumber"]);
            Assert.Contains("Permission android.permission.READ_PHONE_STATE: granted", Log);
            await OpenListing("btn", 1);
            Assert.Equal("0", RunningApp.Properties["PhoneNumber"]);
            Assert.Single(Log, l => l.Contains("READ_PHONE_STATE"));
            // The first btn5 listing's company image is expected to be the local iconoperfil.png
            // file rather than a URI.
            Assert.Equal("iconoperfil.png", Source((await OpenListing("btn5", 0)).Find<Image>("BussinesImage")));
        });

        [Fact]
        public Task ImagesAndPlusThreeOpenTheGalleryOfNonFeaturedImages() => Run(async () =>
        {
            var detail = await OpenListing("btn", 0);
            // Both the second featured image and the txtGallery label must open the same gallery.
            // PopAsync after each pass goes back to the detail, so the second view can be tapped.
            foreach (var view in new View[] { detail.Find<Image>("fimage2"), detail.Find<Label>("txtGallery") })
            {
                Tap(view);
                var gallery = await Shown<gallerypage>();
                Assert.Equal("Galería", gallery.Title);
                // The gallery is expected to hold three pages, Sala, Cocina and Dormitorio in that
                // order, each with exactly one label.
                await Until(() => gallery.Children.Count == 3, "three pages");
                Assert.Equal("Sala|Cocina|Dormitorio", string.Join("|", gallery.Children.Select(p => p.Descendants().OfType<Label>().Single().Text)));
                await App.GlobalNavigation.PopAsync();
            }
        });

        [Fact]
        public Task OnePlaceOpensTheMapsAndSeveralOpenTheList() => Run(async () =>
        {
            // Listing 1 of btn has one place, so the button opens the maps URI directly. The place
            // name is percent-encoded in the q part, so Las Américas becomes Las%20Am%C3%A9ricas.
            Tap(Button(await OpenListing("btn", 1), "Ir a Ubicacion"));
            await Logged("OpenUri: geo:14.5830,-90.5180?q=14.5830,-90.5180(Edificio%20Las%20Am%C3%A9ricas)");
            // Listing 0 has two places, so a list of them is shown first, and tapping row 1 opens
            // that place's URI.
            Tap(Button(await OpenListing("btn", 0), "Ir a Ubicacion"));
            var places = (await Shown<ModalAddresses>()).Find<ListView>("TCItemView");
            Assert.Equal(new[] { "Torre Reforma", "Sala de ventas Oakland" }, places.ItemsSource.Cast<Locations>().Select(l => l.Place_Name));
            Tap(places, 1);
            await Logged("OpenUri: geo:14.5978,-90.5075?q=14.5978,-90.5075(Sala%20de%20ventas%20Oakland)");
        });

        [Fact]
        public Task StoredRowsServeCallsWithinTheirAgeAndZeroAlwaysAsksTheServer() => Run(async () =>
        {
            Assert.Equal(2, (await App.db.GetLocations("101", 7)).Count);
            Environment.SetEnvironmentVariable("API_URL", "http://127.0.0.1:1/api");
            Assert.Equal(2, (await App.db.GetLocations("101", 7)).Count);
            // An age of 0 goes to the server, which now fails, so the result is empty. Listing 102
            // was never stored and is empty as well, and the company lookup with age 0 gives null.
            Assert.Empty(await App.db.GetLocations("101", 0));
            Assert.Empty(await App.db.GetLocations("102", 7));
            Assert.Null(await App.db.GetBussinesDB("1", 0));
        });

        [Fact]
        public Task CallAsksForThePermissionThenCallsTheSeller() => Run(async () =>
        {
            var call = Button(await OpenListing("btn", 0), "Llamar");
            Tap(call);
            // Cancel must do nothing. The first Ok only requests CALL_PHONE, and the call starts
            // only on the third tap, once permission is held, so exactly one StartActivity line is
            // expected.
            await Answer("Te Gustaria llamar a este Vendedor", "Cancelar");
            Tap(call);
            await Answer("Te Gustaria llamar a este Vendedor", "Ok");
            await Logged("Permission android.permission.CALL_PHONE: granted");
            Tap(call);
            await Answer("Te Gustaria llamar a este Vendedor", "Ok");
            await Logged("StartActivity: android.intent.action.CALL tel:22223333");
            Assert.Single(Log, l => l.StartsWith("StartActivity"));
        });

        [Fact]
        public Task CallDeniedBeforeShowsTheRationale() => Run(async () =>
        {
            // With DenyPermissions set, the request is refused. The next attempt shows the
            // rationale snackbar instead of calling, and no activity is ever started.
            DeviceUser.DenyPermissions = true;
            var call = Button(await OpenListing("btn", 0), "Llamar");
            Tap(call);
            await Answer("Te Gustaria llamar a este Vendedor", "Ok");
            await Logged("Permission android.permission.CALL_PHONE: denied");
            Tap(call);
            await Answer("Te Gustaria llamar a este Vendedor", "Ok");
            await Logged("Snackbar: El acceso a llamadas es necesario para llamar a los vendedores. [OK]");
            Assert.DoesNotContain(Log, l => l.StartsWith("StartActivity"));
        });

        [Fact]
        public Task ShareSendsNameDescriptionAndLink() => Run(async () =>
        {
            // The detail is expected to have exactly one toolbar item. The share it logs uses
            // Compartir as the chooser title and carries the listing's name, description and link.
            Tap((await OpenListing("btn2", 0)).ToolbarItems.Single());
            await Logged("Share (Compartir): Bodega en Zona 12 | Bodega con andén de carga y oficinas, rentada por metro cuadrado. | http://listings.example");
        });

        [Fact]
        public Task FavouriteAsksToSignInThenTogglesAndFavoritosShowsIt() => Run(async () =>
        {
            // Tapping the heart while signed out asks the user to create an account and then shows
            // the profile page. After SignIn, the loop likes listing 302 and then unlikes it.
            Tap((await OpenListing("btn3", 1)).Find<Image>("BtnFav"));
            await Answer("¿Deseas crear una cuenta para registrar tus favoritos?", "Ok");
            await Shown<profile>();
            await SignIn();
            foreach (var (liked, icon, favourites) in new[] { (1, "iconofull.png", new[] { "302" }), (0, "iconoempty.png", new string[0]) })
            {
                var detail = await OpenListing("btn3", 1);
                // Each pass starts from the opposite state: isliked is 0 before the like and 1
                // before the unlike.
                Assert.Equal(1 - liked, detail._tcitem.isliked);
                Tap(detail.Find<Image>("BtnFav"));
                await Until(() => Source(detail.Find<Image>("BtnFav")) == icon, icon);
                await Until(() => StandInServer.Favourites[(string)RunningApp.Properties["Tkn"]].ContainsKey("302") == (liked == 1), "stored on the server");
                OpenSection("Favoritos");
                var list = (await Shown<listliked>()).Find<ListView>("TCItemView");
                await Until(() => list.ItemsSource != null, "favourites");
                Assert.Equal(favourites, list.ItemsSource.Cast<TCItem>().Select(i => i.id_item));
            }
        });

        [Fact]
        public Task RapidaShowsTheMonthlyPaymentByYearsOrSquareMetres() => Run(async () =>
        {
            // Listings under btn are quoted by years of financing. Listings under btn2 are quoted
            // by square metres, which leaves the years label empty.
            foreach (var (category, rule, value, payment, years) in new[] { ("btn", "Cantidad de Años de Financiamiento", 20.0, "Q6,628.81", "20"), ("btn2", "Metros Cuadrados", 250.0, "Q11,250.00", "") })
            {
                Tap(Button(await OpenListing(category, 0), "Cotizar"));
                await Answer("¿Que cotización deseas?", "Rapida");
                var quote = await Shown<cotizacion>();
                Assert.Equal(rule, quote.Find<Label>("description").Text);
                // Setting the slider 0.3 above a whole number checks that it snaps back, for
                // example 20.3 to 20. The payment and the years label must then reflect the
                // snapped value.
                quote.Find<Slider>("barra").Value = value + 0.3;
                Assert.Equal(payment, quote.Find<Label>("mensualidad").Text);
                Assert.Equal(value, quote.Find<Slider>("barra").Value);
                Assert.Equal(years, quote.Find<Label>("anios").Text);
            }
        });

        [Fact]
        public Task PersonalizadaAsksToSignInThenConfirmsUntilToldNotTo() => Run(async () =>
        {
            Tap(Button(await OpenListing("btn", 0), "Cotizar"));
            await Answer("¿Que cotización deseas?", "Personalizada");
            await Answer("¿Deseas crear una cuenta para una cotización personalizada?", "Ok");
            await Shown<profile>();
            await SignIn();
            // The first pass leaves the switch off, so confirmation stays on and one quote for
            // user 10150001 is sent. The second pass turns it on, which stores AskConfirm and
            // brings the count to two.
            foreach (var dontAskAgain in new[] { false, true })
            {
                Tap(Button(await OpenListing("btn", 0), "Cotizar"));
                await Answer("¿Que cotización deseas?", "Personalizada");
                var confirmation = await Shown<DataConfirmation>();
                await Until(() => confirmation.Find<Label>("profileName").Text == "Ana López", "profile shown");
                Assert.Equal("ana.lopez@correo.example", confirmation.Find<Label>("profileEmail").Text);
                confirmation.Find<Switch>("askConfirm").IsToggled = dontAskAgain;
                Tap(Button(confirmation, "Confirmar"));
                await Shown<itemdetail>();
                await Until(() => StandInServer.Quotes.Count(q => (string)q["id_item"] == "101" && (string)q["id_user"] == "10150001") == (dontAskAgain ? 2 : 1), "quote sent");
                Assert.Equal(dontAskAgain, RunningApp.Properties.ContainsKey("AskConfirm"));
            }
            // With AskConfirm stored, Personalizada sends a third quote straight away, and the
            // detail page stays on top.
            Tap(Button(Top, "Cotizar"));
            await Answer("¿Que cotización deseas?", "Personalizada");
            await Until(() => StandInServer.Quotes.Count(q => (string)q["id_item"] == "101") == 3, "sent without asking");
            Assert.IsType<itemdetail>(Top);
            // A confirmation page is pushed directly and Confirmar is tapped at once, before its
            // profile has been shown. The quote for 102 must still carry the signed-in user's id.
            var early = new DataConfirmation("102");
            await App.GlobalNavigation.PushAsync(early);
            Tap(Button(early, "Confirmar"));
            await Until(() => StandInServer.Quotes.Any(q => (string)q["id_item"] == "102" && (string)q["id_user"] == "10150001"), "confirmed before the profile showed");
        });
    }
}
