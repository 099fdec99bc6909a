using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using VeldeZo.GenericClasses;
using VeldeZo.DataBase;
using SQLite;
using System.Threading.Tasks;

namespace VeldeZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class listcompanies : ContentPage
    {
        private SQLiteAsyncConnection _connection;

        public listcompanies()
        {
            InitializeComponent();
            _connection = DependencyService.Get<ISQLiteDb>().GetConnection();
        }


        //Valida conexión a la base de datos cada vez que está apareciendo 
        protected async override void OnAppearing()
        {
            // Runs on every appearance, not just once, because the page can be shown again after
            // returning from the detail page.
            await _connection.CreateTableAsync<Bussines>();

            // Not awaited, so OnAppearing returns while the spinner is still running.
            LoadData();
        }

        private async Task LoadData()
        {
            cargando.IsRunning = true;
            cargando.IsVisible = true;

            await _connection.CreateTableAsync<Bussines>();

            //Consultar la información de la base de datos
            DataDB data = new DataDB();
            var response = await data.GetBussinesDB("all", 0);

            // ItemsSource is set only on the first load; later appearances query the database
            // again but keep showing the first result, so new or changed businesses do not show
            // until the page is recreated.
            if (TCItemView.ItemsSource == null)
            {
                TCItemView.ItemsSource = response;
            }

            cargando.IsRunning = false;
            cargando.IsVisible = false;

        }


        //Captura el evento selección de un negocio 
        async void OnItemSelected(Object sender, ItemTappedEventArgs e)
        {
            Bussines item = (Bussines)e.Item;

            OpenPage(item);

        }

        //Abre la pagina donde se despliega información del negocio
        async void OpenPage(Bussines item)
        {
            // The detail page receives only the business id, and the name becomes its title.
            await Navigation.PushAsync(new listbussinesd(item.id_Bussines) { Title = item.name });
        }
    }
}
