/*
 * Loads favourites from DataDB into TCItemView once, on first appearance, and pushes an itemdetail
 * page for each tapped entry.
 */
using System;
using VeldeZo.BaseServices;
using VeldeZo.DataBase;
using VeldeZo.GenericClasses;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VeldeZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class listliked : ContentPage
    {
        int _fav = 1;
        public listliked()
        {
            InitializeComponent();   
        }
        protected override async void OnAppearing()
        {
            var dataDB = new DataDB();
            // Later appearances reuse the first result instead of querying DataDB again.
            if (TCItemView.ItemsSource == null)
            {
                TCItemView.ItemsSource = await dataDB.GetFavsDB(0, 0, 0);
            }
        }
        async void OnItemSelected(object sender, ItemTappedEventArgs e)
        {

            var data = (TCItem)e.Item;
            OpenPage(data);
        }

        async void OpenPage(TCItem item)
        {
            // Pushing, rather than replacing, keeps this list on the navigation stack for the back
            // button.
            await Navigation.PushAsync(new itemdetail(item)
            {
                Title = "Propiedad"
            });
        }
    }
}
