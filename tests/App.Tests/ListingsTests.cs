/*
 * Drives the app's listing screens end to end through the Phone helpers. Each test starts the app
 * with Run, taps views the way the platform delivers touches, and polls with Until until the
 * expected page or data appears. Listed waits for a page's TCItemView to hold exactly the given
 * ids in order. DetailOf checks the detail page of a listing, waits for it to load and pops it, so
 * the tapped page is on top again. Expected ids, titles and names are the data StandInServer
 * serves.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using VeldeZo;
using VeldeZo.Droid.Views;
using VeldeZo.GenericClasses;
using VeldeZo.Views;
using Xamarin.Forms;
using Xunit;
using static AppTests.Phone;

namespace AppTests
{
    public class ListingsTests
    {
        /// <summary>
        /// A TCItem row gives its id directly; any other row is cast to TCItemF, so rows of a third
        /// type would throw here.
        /// </summary>
        static IEnumerable<string> Ids(ListView list) => list.ItemsSource.Cast<object>().Select(i => (i as TCItem)?.id_item ?? ((TCItemF)i).id_item);

        static async Task<ListView> Listed(Page page, params string[] ids)
        {
            var list = page.Find<ListView>("TCItemView");
            // ItemsSource stays null until the page has loaded, so it is tested first. The
            // comparison keeps order, so the right ids in another order also keep Until polling
            // (500 polls of 20 ms) until it fails with the page title and the expected ids.
            await Until(() => list.ItemsSource != null && Ids(list).SequenceEqual(ids), page.Title + ": " + string.Join(",", ids));
            return list;
        }

        /// <summary>Checks that the detail of the listing is on top, then goes back.</summary>
        static async Task DetailOf(string id)
        {
            // Checking the id proves that the tap opened the tapped row, not just some detail
            // page.
            var detail = await Shown<itemdetail>();
            Assert.Equal(id, detail._tcitem.id_item);
            // Waiting for the business image makes the check cover the detail's loading, not only
            // its construction.
            await Until(() => detail.Find<Image>("BussinesImage").Source != null, "detail loaded");
            // Pops only the detail, leaving the page that was tapped on top for the caller's next
            // step.
            await App.GlobalNavigation.PopAsync();
        }

        [Fact]
        public Task HomeRegistersTheDeviceAndShowsFeaturedListings() => Run(async () =>
        {
            // Run has already waited for the top list, so the menu's current page is home here.
            var home = (pagemenu)Top;
            // The device id the app stored must equal the one StandInServer recorded under the
            // app's token, which shows registration reached the server.
            Assert.Equal(RunningApp.Properties["idDevice"], StandInServer.Devices[(string)RunningApp.Properties["Tkn"]]);
            // Each strip's ScrollView holds a StackLayout of cards; the label assertions below fix
            // the card order in each strip.
            var strips = new[] { "SvHRecomendadas", "SvHPopulares" }.Select(name => (StackLayout)home.Find<ScrollView>(name).Content).ToList();
            Assert.Equal(new[] { "Apartamento en Zona 10", "Casa en Carretera a El Salvador" }, strips[0].Descendants().OfType<MultilineLabel>().Select(l => l.Text));
            Assert.Equal(new[] { "Bodega en Zona 12", "Local comercial en Zona 4" }, strips[1].Descendants().OfType<MultilineLabel>().Select(l => l.Text));
            var top = home.Find<ListView>("TopTCItemsView");
            Assert.Equal(new[] { "102", "302", "501" }, Ids(top));
            // The second card of the first strip must open listing 301.
            Tap(strips[0].Children[1]);
            await DetailOf("301");
            Tap(strips[1].Children[0]);
            await DetailOf("201");
            // Row 2 of the top list is 501, the last id asserted above.
            Tap(top, 2);
            await DetailOf("501");
        });

        [Fact]
        public Task HomeWithoutServerSaysNoInternetAndRegistersAfterOk() => Run(async () =>
        {
            // apiUrl points at a closed loopback port, so registration fails and the no-internet
            // dialog appears. Because apiUrl is given, Run skips its wait for the home listings.
            await Answer("No Internet", "Ok");
            // Answering Ok retries, and while the server is still unreachable the dialog opens
            // again with no token stored.
            await Until(() => StandIn.DeviceUser.OpenDialog?.Contains("No Internet") == true, "asked again");
            Assert.False(RunningApp.Properties.ContainsKey("Tkn"));
            // Pointing API_URL at StandInServer before the next Ok makes the retry reach it.
            Environment.SetEnvironmentVariable("API_URL", StandInServer.Url + "/api");
            await Answer("No Internet", "Ok");
            await Until(() => RunningApp.Properties.ContainsKey("Tkn"), "registered");
            Assert.Null(StandIn.DeviceUser.OpenDialog);
            // After this late registration the top list is empty but not null, since Cast on a
            // null source would throw.
            Assert.Empty(((pagemenu)Top).Find<ListView>("TopTCItemsView").ItemsSource.Cast<object>());
        }, apiUrl: "http://127.0.0.1:1/api");

        [Fact]
        public Task CategoriesListTheirListings() => Run(async () =>
        {
            // Each tuple pairs a home button with its category page title and that category's
            // listing ids in display order.
            var categories = new[] { ("btn", "Apartamentos", new[] { "101", "102" }), ("btn2", "Bodegas", new[] { "201" }), ("btn3", "Casas", new[] { "301", "302" }), ("btn4", "Locales", new[] { "401" }), ("btn5", "Oficinas", new[] { "501" }) };
            foreach (var (button, title, ids) in categories)
            {
                Tap(Top.Find<Button>(button));
                var page = await Shown<listitems>();
                Assert.Equal(title, page.Title);
                // Taps the last row, so DetailOf must see the last id.
                Tap(await Listed(page, ids), ids.Length - 1);
                await DetailOf(ids.Last());
                // DetailOf popped the detail; this second pop removes the category list so home is
                // on top for the next button.
                await App.GlobalNavigation.PopAsync();
            }
        });

        [Fact]
        public Task SearchListsTheListingsThatHoldTheText() => Run(async () =>
        {
            // The first toolbar item of home opens the search page.
            Tap(Top.ToolbarItems[0]);
            var page = await Shown<search>();
            var searchBar = page.Find<SearchBar>("searchText");
            // Cases: a word found in one listing, an empty text and an unmatched word that both
            // give no rows, and an upper-case word that still matches, so matching ignores case.
            foreach (var (text, ids) in new[] { ("antigua", new[] { "302" }), ("", new string[0]), ("castillo", new string[0]), ("BODEGA", new[] { "201" }) })
            {
                searchBar.Text = text;
                // Runs the search for the text just set.
                searchBar.OnSearchButtonPressed();
                await Listed(page, ids);
            }
            // After the last search, row 0 is its only match, 201.
            Tap(page.Find<ListView>("TCItemView"), 0);
            await DetailOf("201");
        });

        [Fact]
        public Task CompaniesListTheBusinessesAndTheirListings() => Run(async () =>
        {
            OpenSection("Empresas");
            var companies = (await Shown<listcompanies>()).Find<ListView>("TCItemView");
            // Business names are read only after the list has loaded, and their order must be the
            // one the server sends.
            await Until(() => companies.ItemsSource != null, "businesses");
            Assert.Equal(new[] { "Inmobiliaria Los Volcanes", "Bienes Raíces Quetzal", "Propiedades Antigua" }, companies.ItemsSource.Cast<Bussines>().Select(b => b.name));
            // Row 1 is the second business; its page takes the business name as title and lists
            // that business's two listings.
            Tap(companies, 1);
            var page = await Shown<listbussinesd>();
            Assert.Equal("Bienes Raíces Quetzal", page.Title);
            Tap(await Listed(page, "102", "201"), 0);
            await DetailOf("102");
        });
    }
}
