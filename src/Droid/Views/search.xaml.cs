using System;
using VeldeZo.GenericClasses;
using VeldeZo.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VeldeZo.Droid.Views
{
    /// <summary>
    /// Lists the listings whose texts hold the searched text; a tapped one opens its detail.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class search : ContentPage
    {
        public search()
        {
            InitializeComponent();
        }

        async void OnSearch(object sender, EventArgs e)
        {
            TCItemView.ItemsSource = await App.db.GetTCItemsDB("search", searchText.Text, 0, 100, 0);
        }

        async void OnItemSelected(object sender, ItemTappedEventArgs e)
        {
            await Navigation.PushAsync(new itemdetail((TCItem)e.Item) { Title = "Propiedad" });
        }
    }
}
