/*
 * Shows the stored profile's name, email and phone for checking before calling Cotizar for one
 * item. The constructor keeps the item id. The fields reload on every appearance, so edits made
 * through the pencil toolbar page show on return. Confirming passes the item id, the profile Id
 * and the toggle state to Cotizar, then pops the global navigation stack.
 */
using VeldeZo.GenericClasses;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VeldeZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DataConfirmation : ContentPage
    {
        FacebookUser _profile;
        string _id_item;
        public DataConfirmation(string id_item)
        {
            InitializeComponent();
            _id_item = id_item;
            // The folder prefix is chosen per platform, in OnPlatform's iOS, Android, Windows
            // order.
            var icon = string.Format("{0}{1}", Device.OnPlatform("Icons/", "", "Assets/Icons/"), "iconpencil.png");
            ToolbarItems.Add(new ToolbarItem("Filter", icon, async () => {
                await Navigation.PushAsync(new ProfileEdit { Title = "Edita tu perfil" });
            }));
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            LoadData();
        }

        async void LoadData()
        {
            _profile = await App.db.GetFbUser();
            // A missing profile, or one whose id is zero or less, leaves the labels as they were.
            if (_profile?.id_FacebookUser > 0)
            {
                profileName.Text = _profile.Name;
                profileEmail.Text = _profile.Email;
                profilePhone.Text = _profile.Phone;
            }
        }

        async void OnConfirm(object sender, EventArgs e)
        {
            // The tap may come before LoadData has read the stored profile; with none stored there
            // is no one to quote for.
            _profile = _profile ?? await App.db.GetFbUser();
            if (_profile == null)
                return;
            App.db.Cotizar(_id_item, _profile.Id, askConfirm.IsToggled);
            App.GlobalNavigation.PopAsync();
        }
    }
}
