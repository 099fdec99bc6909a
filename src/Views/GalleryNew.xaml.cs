/*
 * Builds a page whose entire content is a carousel of four colored slides, each with a header and
 * two lines of text. The constructor creates the slide items, sets their color and text, collects
 * them in display order in an observable collection, and passes that collection to a Carousel.
 */
using VeldeZo.carousel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VeldeZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GalleryNew : ContentPage
    {
        public GalleryNew()
        {
            // This runs first because it loads the XAML content; the later Content assignment then
            // replaces it rather than being overwritten.
            InitializeComponent();

            var carouselContentOne = new CarouselContent();
            var carouselContentTwo = new CarouselContent();
            var carouselContentThree = new CarouselContent();
            var carouselContentFour = new CarouselContent();

            // Color.FromHex accepts these six-digit strings without a leading hash, giving each
            // slide its own background.
            carouselContentOne.BackgroundColor = Color.FromHex("e74c3c");
            carouselContentTwo.BackgroundColor = Color.FromHex("16a085");
            carouselContentThree.BackgroundColor = Color.FromHex("2c3e50");
            carouselContentFour.BackgroundColor = Color.FromHex("3498db");

            carouselContentOne.Header = "CarouselView!";
            carouselContentOne.Content1 = "With Page Indicators";
            carouselContentOne.Content2 = "In Xamarin.Forms!";

            carouselContentTwo.Header = "Inidicators==Buttons";
            carouselContentTwo.Content1 = "You Can Press Them";
            carouselContentTwo.Content2 = "To Navigate Around!";

            carouselContentThree.Header = "It's A View";
            carouselContentThree.Content1 = "So You Can Place It";
            carouselContentThree.Content2 = "EVERYWHERE!";

            carouselContentFour.Header = "Contact Us";
            carouselContentFour.Content1 = "support@sample-studio.example";
            carouselContentFour.Content2 = "If You Have Any Questions!";

            // The order of the Add calls is the order in which the carousel shows the slides.
            var carouselContentList = new System.Collections.ObjectModel.ObservableCollection<CarouselContent>();
            carouselContentList.Add(carouselContentOne);
            carouselContentList.Add(carouselContentTwo);
            carouselContentList.Add(carouselContentThree);
            carouselContentList.Add(carouselContentFour);
            Content = new Carousel(carouselContentList);
        }
    }
}
