/*
 * Builds a full-page carousel from four hard-coded slides, each with its own background colour, a
 * header and two lines of text. The slides are collected in order into an ObservableCollection and
 * handed to a Carousel, which becomes the page's whole content.
 */
using System.Collections.ObjectModel;
using VeldeZo.carousel;
using Xamarin.Forms;

namespace VeldeZo.Views
{
    public class PageGallery : ContentPage
    {
        public PageGallery()
        {
            // Set up page data
            CarouselContent page1 = new CarouselContent();
            CarouselContent page2 = new CarouselContent();
            CarouselContent page3 = new CarouselContent();
            CarouselContent page4 = new CarouselContent();

            page1.BackgroundColor = Color.FromHex("e74c3c");
            page2.BackgroundColor = Color.FromHex("16a085");
            page3.BackgroundColor = Color.FromHex("2c3e50");
            page4.BackgroundColor = Color.FromHex("3498db");

            page1.Header   = "CarouselView!";
            page1.Content1 = "With Page Indicators";
            page1.Content2 = "In Xamarin.Forms!";

            page2.Header   = "Inidicators==Buttons";
            page2.Content1 = "You Can Press Them";
            page2.Content2 = "To Navigate Around!";

            page3.Header   = "It's A View";
            page3.Content1 = "So You Can Place It";
            page3.Content2 = "EVERYWHERE!";

            page4.Header   = "Contact Us";
            page4.Content1 = "Support@contact.example";
            page4.Content2 = "If You Have Any Questions!";

            // The collection keeps insertion order, so page1 comes first and page4 last.
            ObservableCollection<CarouselContent> pages = new ObservableCollection<CarouselContent>();

            pages.Add(page1);
            pages.Add(page2);
            pages.Add(page3);
            pages.Add(page4);

            // Create the "carousel"
            var carousel = new Carousel(pages);

            // Assigning Content makes the carousel the page's only view, filling it rather than
            // sitting inside a layout.
            Content = carousel;
        }
    }
}
