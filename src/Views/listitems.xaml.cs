/*
 * Shows the items of one category, fetched from App.db while a spinner runs, and opens a detail
 * page for whichever tapped item.
 */
using VeldeZo.GenericClasses;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VeldeZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class listitems : ContentPage
	{
		private string _idcat = "1";

        public listitems(string idcat)
		{
            _idcat = idcat;
            InitializeComponent();
		}

		protected override async void OnAppearing()
		{
            cargando.IsRunning = true;
            cargando.IsVisible = true;
			// Fetch only on the first appearance; later appearances, such as returning from the
			// detail page, keep the list already shown.
			if (TCItemView.ItemsSource == null)
			{
                TCItemView.ItemsSource = await App.db.GetTCItemsDB("category",_idcat,0,100,0);
            }
            cargando.IsRunning = false;
            cargando.IsVisible = false;
        }

        async void OnItemSelected(object sender, ItemTappedEventArgs e)
        {
            // The cast relies on the list being filled with TCItem objects.
            TCItem item = (TCItem)e.Item;
            OpenPage(item);
        }

        async void OpenPage(TCItem item)
        {
            await Navigation.PushAsync(new itemdetail(item) { Title = "Propiedad" });
        }
    }
}
