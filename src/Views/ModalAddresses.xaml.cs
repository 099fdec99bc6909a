/*
 * Lists the locations passed to the constructor and, when one is tapped, passes it to
 * MultiMaps.LaunchMapApp.
 */
using System.Collections.Generic;
using VeldeZo.GenericClasses;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace VeldeZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ModalAddresses : ContentPage
    {
        public List<Locations> _locations= new List<Locations>();
        public ModalAddresses(List<Locations> locations)
        {
            InitializeComponent();
            // Replaces the empty default list; the same list object is kept, not a copy, and bound
            // in OnAppearing.
            _locations = locations;
        }
        protected override async void OnAppearing()
        {
            TCItemView.ItemsSource = _locations;
        }
        async void OnItemSelected(object sender, ItemTappedEventArgs e) {
            MultiMaps.LaunchMapApp((Locations)e.Item);
        }
    }
}
