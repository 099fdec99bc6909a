/*
 * A slide show. CarouselContent holds one slide's colour and texts. Carousel builds one indicator
 * button per slide at construction, each moving to its own index. MoveTo rebuilds the visible
 * labels, takes the slide's colour as the whole view's background and dims every indicator but the
 * current one.
 */
using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace VeldeZo.carousel
{
    /// <summary>
    /// One slide: a header and two lines of text on its own colour.
    /// </summary>
    public class CarouselContent
    {
        public Color BackgroundColor { get; set; }
        public string Header { get; set; }
        public string Content1 { get; set; }
        public string Content2 { get; set; }
    }

    /// <summary>
    /// Shows one slide at a time, under it one indicator button per slide that moves to it.
    /// </summary>
    public class Carousel : ContentView
    {
        readonly ObservableCollection<CarouselContent> _slides;
        readonly ContentView _slide = new ContentView { VerticalOptions = LayoutOptions.FillAndExpand };
        readonly StackLayout _indicators = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.Center };

        /// <summary>
        /// Indicators are made once, for the number of slides at this moment; slides added to the
        /// collection later get no button.
        /// </summary>
        public Carousel(ObservableCollection<CarouselContent> slides)
        {
            _slides = slides;
            for (int i = 0; i < slides.Count; i++)
            {
                // Copies the loop variable so each command keeps its own index; without the copy
                // every button would see i after the loop, which equals Count.
                int position = i;
                _indicators.Children.Add(new Button { Text = "●", BackgroundColor = Color.Transparent, Command = new Command(() => MoveTo(position)) });
            }
            Content = new StackLayout { Spacing = 0, Children = { _slide, _indicators } };
            MoveTo(0);
        }

        void MoveTo(int position)
        {
            var slide = _slides[position];
            BackgroundColor = slide.BackgroundColor;
            _slide.Content = new StackLayout
            {
                VerticalOptions = LayoutOptions.Center,
                Children =
                {
                    new Label { Text = slide.Header, FontSize = 32, TextColor = Color.White, HorizontalOptions = LayoutOptions.Center },
                    new Label { Text = slide.Content1, FontSize = 18, TextColor = Color.White, HorizontalOptions = LayoutOptions.Center },
                    new Label { Text = slide.Content2, FontSize = 18, TextColor = Color.White, HorizontalOptions = LayoutOptions.Center }
                }
            };
            // Relies on indicator i matching slide i: the current one is fully opaque and the rest
            // are at 0.4.
            for (int i = 0; i < _indicators.Children.Count; i++)
                _indicators.Children[i].Opacity = i == position ? 1 : 0.4;
        }
    }
}
