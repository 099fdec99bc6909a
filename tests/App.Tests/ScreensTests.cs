/*
 * Checks the side menu's sections and pushes directly the pages that nothing in the app navigates
 * to. Texts joins every label in an element's tree with "|" in tree order, so a changed, added or
 * reordered label fails the text checks. The carousel pages are driven by tapping their page
 * indicators and then reading the labels of the page shown.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using VeldeZo;
using VeldeZo.carousel;
using VeldeZo.Models;
using VeldeZo.Views;
using Xamarin.Forms;
using Xunit;
using static AppTests.Phone;

namespace AppTests
{
    public class ScreensTests
    {
        static string Texts(Element element) => string.Join("|", element.Descendants().OfType<Label>().Select(l => l.Text));

        [Fact]
        public Task MenuOpensEachSectionInItsOwnNavigation() => Run(async () =>
        {
            // Each section name is also the title of the page it opens; Inicio is last, so the
            // menu ends on home.
            var sections = new[] { ("Empresas", typeof(listcompanies)), ("Favoritos", typeof(listliked)), ("Perfil", typeof(profile)), ("Acerca de", typeof(about)), ("Inicio", typeof(pagemenu)) };
            foreach (var (section, type) in sections)
            {
                OpenSection(section);
                // Type and title are both polled, since the section's page appears only after the
                // menu tap.
                await Until(() => Top.GetType() == type && Top.Title == section, section);
                Assert.Same(((MasterDetailPage)RunningApp.MainPage).Detail.Navigation, App.GlobalNavigation);
                // Choosing a section also hides the menu.
                Assert.False(((MasterDetailPage)RunningApp.MainPage).IsPresented);
            }
        });

        [Fact]
        public Task ScreensThatNothingOpensShowTheirContent() => Run(async () =>
        {
            await App.GlobalNavigation.PushAsync(new about());
            Assert.Equal("Desarrollo 100% Guatemalteco!", Texts(Top));
            await App.GlobalNavigation.PushAsync(new business());
            Assert.Equal("Listado de empresas", Texts(Top));
            await App.GlobalNavigation.PushAsync(new page1());
            var stack = Top.Find<StackLayout>("stackFull");
            // The first child must be a full-screen image from a fixed address and the second a
            // loading indicator.
            Assert.Equal(new Uri("http://images.locanto.com.mx/1501823550/Comida-Saludable-a-Domicilio_1.jpg"), ((UriImageSource)((FullScreenImage)stack.Children[0]).Source).Uri);
            Assert.IsType<ActivityIndicator>(stack.Children[1]);
            await App.GlobalNavigation.PushAsync(new page2());
            Assert.Single(Top.Descendants().OfType<CarouselView>());
            foreach (var (page, contact) in new[] { ((ContentPage)new PageGallery(), "Support@contact.example"), (new GalleryNew(), "support@sample-studio.example") })
            {
                await App.GlobalNavigation.PushAsync(page);
                var carousel = Assert.IsType<Carousel>(page.Content);
                // The indicators are the children of the second child of the carousel's stack, one
                // for each of the four pages.
                var indicators = ((StackLayout)((StackLayout)carousel.Content).Children[1]).Children;
                Assert.Equal(4, indicators.Count);
                Assert.Equal("CarouselView!|With Page Indicators|In Xamarin.Forms!", Texts(carousel));
                // Tapping indicator 3 shows the contact page, whose address differs between the
                // two galleries.
                Tap(indicators[3]);
                Assert.Equal($"Contact Us|{contact}|If You Have Any Questions!", Texts(carousel));
                // The carousel's background follows the page shown.
                Assert.Equal(Color.FromHex("3498db"), carousel.BackgroundColor);
                Tap(indicators[2]);
                Assert.StartsWith("It's A View|", Texts(carousel));
                Tap(indicators[1]);
                Assert.StartsWith("Inidicators==Buttons|", Texts(carousel));
            }
        });
    }
}
