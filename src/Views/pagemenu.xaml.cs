/*
 * Builds a tabbed home screen that resets the local SQLite item tables, fetches featured items,
 * and shows them as two horizontal card strips and a list. OnAppearing triggers LoadData only
 * while the list has no items source. LoadData starts a user-registration routine without awaiting
 * it, then fills the strips via GetHLayout and binds the list. Taps on cards or list rows go
 * through OpenPage, which pushes a detail page for the item. The toolbar and five category buttons
 * push search or listing pages.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using VeldeZo.GenericClasses;

namespace VeldeZo.Views
{
    using System.Collections.Generic;
    using SQLite;
    using VeldeZo.DataBase;
    using VeldeZo.Droid.Views;
    using VeldeZo.ViewModels;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class pagemenu : TabbedPage
    {
        /// <summary>
        /// Obtained once in the constructor and shared by every table operation in LoadData.
        /// </summary>
        private SQLiteAsyncConnection _connection;
        /// <summary>
        /// Application property keys: the device id must already be stored, and the token's
        /// presence decides whether registration runs.
        /// </summary>
        private string strDeviceKey = "idDevice";
        private string strTknKey = "Tkn";
        public pagemenu()
        {

            InitializeComponent();
            // Device.OnPlatform takes iOS, Android and Windows Phone values in that order, so on
            // Android the path is just "iconolupablanco.png".
            var filter = string.Format("{0}{1}", Device.OnPlatform<string>("Icons/", "", "Assets/Icons/"), "iconolupablanco.png");
            var toolbar = new ToolbarItem("Filter", filter, async () =>
             {
                 await Navigation.PushAsync(new search(),true);
             });
            ToolbarItems.Add(toolbar);
            // Must run before OnAppearing, since LoadData uses this connection straight away.
            _connection = DependencyService.Get<ISQLiteDb>().GetConnection();
        }
        protected override async  void OnAppearing()
        {
            base.OnAppearing();
            // ItemsSource is set only at the end of LoadData, so a page that has finished loading
            // does not reload when it reappears.
            if (TopTCItemsView.ItemsSource == null)
            {

                LoadData();
            }
        }
        async void LoadData()
        {


            // The activity indicator stays visible until every await below has completed.
            cargando.IsRunning = true;
            cargando.IsVisible = true;
             // Dropping and then recreating these two tables empties them on every load; Cat and
             // FacebookUser are only created if they are missing, so their rows are kept.
             await _connection.DropTableAsync<TCItem>();
            await _connection.DropTableAsync<TCItemF>();

            await _connection.CreateTableAsync<TCItem>();
            await _connection.CreateTableAsync<TCItemF>();
            await _connection.CreateTableAsync<Cat>();
            await _connection.CreateTableAsync<FacebookUser>();
            DataDB dt = new DataDB();
            // Not awaited, so registration runs alongside the item fetch below.
            SaveNewUserAsync();
            // The argument 0 is passed through unchanged to the database helper.
            VMFeaturedTCItems featured = await dt.GetTCItemsDB(0);
            SvHRecomendadas.Content =GetHLayout(featured.Reco);
            SvHPopulares.Content = GetHLayout(featured.Pop);
            TopTCItemsView.ItemsSource = featured.Top;


            cargando.IsRunning = false;
            cargando.IsVisible = false;
        }
        /// <summary>
        /// Builds a 130-high horizontal strip with one 120-wide card per item; an empty sequence
        /// gives an empty strip.
        /// </summary>
        StackLayout GetHLayout(IEnumerable<TCItemF> items)
        {
            int HeightLayout = 130;
            int WidthLayout = 120;
            int HeightImage = 60;
            int WidthText = 50;
            int HeightText = 30;
           StackLayout strip = new StackLayout() {
                HeightRequest = HeightLayout,
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            foreach (TCItemF item in items)
            {
                StackLayout card = new StackLayout()
                {
                    Padding = 0,
                    BackgroundColor = Color.White,
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Start,
                    Orientation = StackOrientation.Vertical,
                    WidthRequest = WidthLayout,
                    GestureRecognizers =
                {
                    new TapGestureRecognizer
                    {
                        // Each foreach iteration has its own item variable, so each card's command
                        // opens the item it was built from.
                        Command = new Command(()=>OpenPage(Standarize.StandarizeTypeTCitem(item)))
                    }

                }
                };
                
                // new Uri throws if item.img is not an absolute URI, which stops the strip from
                // being built.
                Image image = new Image() {
                    Source = new UriImageSource
                    {
                        Uri = new Uri(item.img)
                    },
                    HeightRequest= HeightImage,
                    WidthRequest= WidthLayout,
                    Margin =0,
                    Aspect = Aspect.AspectFill,
                    VerticalOptions = LayoutOptions.Start

                };
               
                RelativeLayout imageLayout =new RelativeLayout();
                // The image fills the 120x60 area at the parent's origin.
                imageLayout.Children.Add(image,
                    Constraint.RelativeToParent(parent => {
                        System.Console.WriteLine("X coordenates " + parent.X);
                        return parent.X; }),
                   Constraint.RelativeToParent(parent =>{ return parent.Y; }),
                    Constraint.Constant(WidthLayout),
                    Constraint.Constant(HeightImage));
                // Added after the image at the same origin, so this 50x30 type badge is drawn over
                // the image's top-left corner.
                imageLayout.Children.Add(new Label
                {
                    Text = item.strType,
                    BackgroundColor = Color.FromHex(item.HexColor),
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    VerticalOptions = LayoutOptions.Start,
                    FontAttributes = FontAttributes.Bold,
                    TextColor = Color.White,
                },
                    Constraint.RelativeToParent(parent => { return parent.X; }),
                   Constraint.RelativeToParent(parent => { return parent.Y; }),
                    Constraint.Constant(WidthText),
                    Constraint.Constant(HeightText));
                 // The name is shown on at most two lines, so cards stay the same height.
                 MultilineLabel DispLabel = new MultilineLabel
                    {
                    Text= item.DisplayName,Lines =2,
                    VerticalOptions = LayoutOptions.StartAndExpand
                };
                Label prlLabel = new Label
                {
                    Text = item.DisplayPrice,
                    HorizontalOptions = LayoutOptions.End
                };


                card.Children.Add(imageLayout);
                card.Children.Add(DispLabel);
                card.Children.Add(prlLabel);
                strip.Children.Add(card);   

            }
            return strip;
        }
        /// <summary>
        /// A failed cast of e.Item to TCItemF is caught and written to the console, so the tap does
        /// nothing.
        /// </summary>
        async void OnItemSelected(object sender,ItemTappedEventArgs e){
            System.Console.WriteLine("--------On item selected");
            try {
                TCItemF item = (TCItemF)e.Item;
                OpenPage(Standarize.StandarizeTypeTCitem(item));
                    
            }
            catch(Exception ex){
                System.Console.WriteLine("error:"+ex);
            }

        }
        /// <summary>
        /// The item defaults to null, and the detail page is always titled "Propiedad".
        /// </summary>
        async void OpenPage(TCItem item= null)
        {
            await Navigation.PushAsync(new itemdetail(item){
                Title ="Propiedad"
            });
        }
        /// <summary>
        /// Registers the device only when no token is stored; Stat starts true, so an existing
        /// token skips both the call and the alert.
        /// </summary>
        async void SaveNewUserAsync()
        {
            DataDB dt = new DataDB();
            Boolean Stat= true;
            if (!Application.Current.Properties.ContainsKey(strTknKey))
            {
                // Reading the device id with the indexer requires that key to be present in
                // Properties.
                Stat = await dt.SetUserDB(Application.Current.Properties[strDeviceKey].ToString(), 0);
            }
            if (!Stat)
            {
                await DisplayAlert("No Internet", "Reviza tu conexion a internet", "Ok");
                // After the user dismisses the alert, registration is attempted again, and this
                // repeats for as long as SetUserDB returns false.
                this.SaveNewUserAsync();
            }
        }
        /// <summary>
        /// Each category handler passes its own code string and a matching title to listitems.
        /// </summary>
        async void btnapa(object sender, EventArgs e) {
            await Navigation.PushAsync(new listitems("1"){
			Title ="Apartamentos"
		});
        }

        async void btnbod(object sender, EventArgs e)
        {
           await  Navigation.PushAsync(new listitems("2")
		{
			Title ="Bodegas"
		});
        }

        async void btncas(object sender, EventArgs e)
        {
                           await Navigation.PushAsync(new listitems("3")
		{
			Title ="Casas"
		});
        }

        async void btnloc(object sender, EventArgs e)
        {
        await Navigation.PushAsync(new listitems("4"){
			Title ="Locales"
		});
        }

        async void btnofi(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new listitems("5"){
			Title ="Oficinas"
		});
        }
    }

}
