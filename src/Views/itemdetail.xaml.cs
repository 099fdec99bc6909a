/*
 * Shows the detail page for one TCItem: the price and down payment formatted as Guatemalan
 * currency, its featured images, the business picture and its favorite state. It also offers
 * share, gallery, map, favorite, call and quote actions. The constructor binds the item, wires the
 * toolbar and the tap gesture, and gets the SQLite connection that OnAppearing needs. OnAppearing
 * loads the data only while BussinesImage.Source is null, and that same pass assigns it. The
 * favorite and personalized-quote actions need a stored Facebook user whose id is at least 1;
 * without one, they offer to open the profile page.
 */
using System;
using System.Globalization;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using VeldeZo.GenericClasses;
using SQLite;

namespace VeldeZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class itemdetail : ContentPage
    {
        /// <summary>
        /// Item shown on the page; the constructor replaces it with its argument and makes it the
        /// BindingContext, so XAML bindings read its properties.
        /// </summary>
        public TCItem _tcitem = new TCItem();
        public Bussines _bussines = new Bussines();
        /// <summary>
        /// Obtained at the end of the constructor and used only by OnAppearing to rebuild tables.
        /// </summary>
        SQLiteAsyncConnection _connection;
        /// <summary>
        /// With the "c" format, this culture supplies the currency symbol and separators for the
        /// price labels.
        /// </summary>
        CultureInfo gt = new CultureInfo("es-GT");
        /// <summary>
        /// Application property that caches the device phone number after the first lookup.
        /// </summary>
        string strPhoneKey = "PhoneNumber";
        /// <summary>
        /// Whether this property key exists decides if a personalized quote first goes through the
        /// DataConfirmation page.
        /// </summary>
        string strAskConfirmKey = "AskConfirm";
        public itemdetail(TCItem tcitem)
        {
            _tcitem = tcitem;
            InitializeComponent();
            // Device.OnPlatform takes the iOS, Android and Windows values in that order and picks
            // the folder prefix for the running platform.
            var iconshare = $"{Device.OnPlatform("Icons/", "", "Assets/Icons/")}iconoshare.png";
            ToolbarItems.Add(new ToolbarItem("Share", iconshare, async () =>
            {
                ShareInfo(_tcitem.DisplayName, _tcitem.description, "http://listings.example");
            }));
            BindingContext = _tcitem;
            var txtGalleryTap = new TapGestureRecognizer();
            txtGalleryTap.Tapped += async (sender, e) => {
                Console.WriteLine("****Tapped");
                // The tap reuses the gallery handler, which ignores its sender and event
                // arguments.
                OpenGallery(null, null);
            };
            txtGallery.GestureRecognizers.Add(txtGalleryTap);
            _connection = DependencyService.Get<ISQLiteDb>().GetConnection();

        }
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // Once the business image is set, later appearances (for example after returning from
            // the gallery) skip the rebuild and reload.
            if (BussinesImage.Source == null)
            {

                // Each table is dropped before it is created again, so the first appearance leaves
                // the three tables empty.
                await _connection.DropTableAsync<Bussines>();
                await _connection.DropTableAsync<ItemImage>();
                await _connection.DropTableAsync<Locations>();
                await _connection.CreateTableAsync<Bussines>();
                await _connection.CreateTableAsync<ItemImage>();
                await _connection.CreateTableAsync<Locations>();
                enganche.Text = "Enganche: " + _tcitem.enganche.ToString("c", gt);
                precio.Text = "Precio: " + _tcitem.price.ToString("c", gt);

                if (fimage1.Source == null)
                {
                    var allImages = await App.db.GetItemImageDB(_tcitem.id_item, 2);
                    // The feature flag is stored as the string "1".
                    var featuredImages = allImages.Where(x => x.isfeature == "1").ToList();
                    // Indexing past the end of the list throws, and the catch leaves that slot
                    // unset; with two featured images, fimage3 stays empty.
                    try { fimage1.Source = featuredImages[0].urlImage; } catch (Exception) { }
                    try { fimage2.Source = featuredImages[1].urlImage; } catch (Exception) { }
                    try { fimage3.Source = featuredImages[2].urlImage; } catch (Exception) { }
                }
                var bussines = await App.db.GetBussinesDB(_tcitem.id_negocio, 0);
                // A null or empty list keeps the default picture.
                BussinesImage.Source = bussines?.Count > 0 ? bussines[0].url_image : "iconoperfil.png";
                // Asks the dialer only when no number is cached yet, then keeps the result in the
                // app properties.
                if (!Application.Current.Properties.ContainsKey(strPhoneKey))
                {
                    var dialer = DependencyService.Get<IDialer>();
                    var number = dialer.GetPhoneNumber();
                    Application.Current.Properties[strPhoneKey] = number;
                }
                _tcitem.isliked = await App.db.GetIsFavDB(_tcitem.id_item);
                BtnFav.Source = _tcitem.isliked > 0 ? "iconofull.png" : "iconoempty.png";
            }
        }
        async void OpenGallery(object sender, EventArgs ea)
        {
            Console.WriteLine("Open Gallery");
            await this.Navigation.PushAsync(new gallerypage(_tcitem) { Title = "Galería" });
        }
        async void irUbicacion(object sender, EventArgs ea)
        {
            var locations = await App.db.GetLocations(_tcitem.id_item, 7);
            // Exactly one location opens the map app directly; zero or several locations open the
            // address list modal.
            if (locations.Count == 1)
            {
                MultiMaps.LaunchMapApp(locations[0]);
            }
            else
            {
                await Navigation.PushModalAsync(new ModalAddresses(locations));
            }
        }
        async void onFav(object sender, EventArgs e)
        {
            var _profile = await App.db.GetFbUser();
            // A missing profile, or an id below 1, counts as having no account.
            if ((_profile?.id_FacebookUser ?? 0) < 1)
            {
                if (await DisplayAlert("Favorito", "¿Deseas crear una cuenta para registrar tus favoritos?", "Ok", "Cancelar"))
                {
                    await Navigation.PushAsync(new profile() { Title = "Perfil" });
                }
            }
            else
            {
                // Grows the icon's scale by 0.2, then animates it back to 1.
                await BtnFav.RelScaleTo(0.2, 500);
                // Toggles between 0 and 1: any nonzero value becomes 0, and 0 becomes 1 (a stored
                // 2 becomes 0).
                _tcitem.isliked = Convert.ToInt32(!Convert.ToBoolean(_tcitem.isliked));
                await BtnFav.ScaleTo(1, 300);
                BtnFav.Source = _tcitem.isliked > 0 ? "iconofull.png" : "iconoempty.png";
                App.db.SetFav(_tcitem);
            }
        }
        async void OnCall(object sender, EventArgs e)
        {

            if (await DisplayAlert("Llamada", "Te Gustaria llamar a este Vendedor", "Ok", "Cancelar"))
            {
                try
                {
                    var dialer = DependencyService.Get<IDialer>();
                    if (dialer != null)
                    {
                        // Any exception from the dialer is logged and swallowed.
                        await dialer.DialAsync(_tcitem.tel.ToString());
                    }
                }
                catch (Exception) { Console.WriteLine("Error al al llamar"); }
            }
        }
        async void OnPersonalizada()
        {
            var _profile = await App.db.GetFbUser();
            if ((_profile?.id_FacebookUser ?? 0) < 1)
            {
                if (await DisplayAlert("Cotizar", "¿Deseas crear una cuenta para una cotización personalizada?", "Ok", "Cancelar"))
                {
                    await Navigation.PushAsync(new profile() { Title = "Perfil" });
                }
            }
            else if (!Application.Current.Properties.ContainsKey(strAskConfirmKey))
            {
                await Navigation.PushAsync(new DataConfirmation(_tcitem.id_item) { Title = "Confirmación" });
            }
            else
            {
                // With an account and the confirmation key present, the quote is sent straight
                // away with the profile Id.
                App.db.Cotizar(_tcitem.id_item, _profile.Id, false);
            }
        }
        async void OnCotiza(object sender, EventArgs e)
        {

            var _profile = await App.db.GetFbUser();
            // Returns the chosen button's text; Cancel or dismissing the sheet matches no case, so
            // nothing happens.
            var action = await DisplayActionSheet("¿Que cotización deseas?", "Cancelar", null, "Rapida", "Personalizada");
            Console.WriteLine("Action: " + action);
            switch (action)
            {
                case "Rapida":
                    await Navigation.PushAsync(new cotizacion(_tcitem) { Title = "Cotización" });
                    break;
                case "Personalizada":
                    OnPersonalizada();
                    break;
            }
        }
        /// <summary>
        /// Returns silently where the share plugin is unsupported; the URL is optional.
        /// </summary>
        public void ShareInfo(string _title, string _text, string _url = null)
        {
            if (!Plugin.Share.CrossShare.IsSupported)
                return;
            Plugin.Share.CrossShare.Current.Share(new Plugin.Share.Abstractions.ShareMessage
            {
                Title = _title,
                Text = _text,
                Url = _url
            }, new Plugin.Share.Abstractions.ShareOptions() { ChooserTitle = "Compartir" });
        }
    }
}
