/*
 * Builds a page showing one remote image followed by a loading spinner; the spinner's IsRunning is
 * bound to the image's IsLoading, so it spins while that value is true.
 */
namespace VeldeZo.Views {
    using System;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    using VeldeZo.Models;
        
        
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class page1 : ContentPage {
        
        public page1() {
            // Must run first so that stackFull exists.
            this.InitializeComponent();


   
            UriImageSource image = new UriImageSource() { Uri = new Uri("http://images.locanto.com.mx/1501823550/Comida-Saludable-a-Domicilio_1.jpg"), CachingEnabled = true };
            FullScreenImage imageM = new FullScreenImage();

            imageM.Source = image;

            ActivityIndicator indicator = new ActivityIndicator();
            // Single-value Color constructor gives mid grey.
            indicator.Color = new Color(0.5);

            indicator.SetBinding(ActivityIndicator.IsRunningProperty, "IsLoading");
            // Makes the IsLoading path resolve against the image, not the page.
            indicator.BindingContext = imageM;

            stackFull.Children.Add(imageM);
            stackFull.Children.Add(indicator);
        }
    }
}
