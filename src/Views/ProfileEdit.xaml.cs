/*
 * Edits the stored Facebook user's name, email and phone. Each time the page appears it reads that
 * user from App.db and fills the fields. The update button checks the fields, copies their text
 * into the same object, saves it with ContactInfo and leaves the page.
 */
using VeldeZo.GenericClasses;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VeldeZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProfileEdit : ContentPage
    {
        /// <summary>
        /// Shared by both handlers; stays null when no user is stored.
        /// </summary>
        private FacebookUser _profile;
        public ProfileEdit()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            LoadData();
        }

        async void LoadData()
        {
            _profile = await App.db.GetFbUser();
            // A null profile or an id of 0 or less leaves the fields as they are.
            if (_profile?.id_FacebookUser > 0)
            {
                profilePic.Source = _profile.Picture;
                profileName.Text = _profile.Name;
                profileEmail.Text = _profile.Email;
                profilePhone.Text = _profile.Phone;
            }
        }

        async void OnUpdateProfile(object sender, System.EventArgs e)
        {
            // The tap may come before LoadData has read the stored profile; with none stored there
            // is nothing to update.
            _profile = _profile ?? await App.db.GetFbUser();
            if(ValidateFields() && _profile != null)
            {
                _profile.Name = profileName.Text;
                _profile.Email = profileEmail.Text;
                _profile.Phone = profilePhone.Text;
                App.db.ContactInfo(_profile);
                // Only once the fields passed, so after the alert the user can still correct them.
                Navigation.PopAsync();
            }
        }

        private bool ValidateFields()
        {
            // A null Text counts as length 0, and the phone needs at least 8 characters, so
            // "5551234" (7) fails.
            if((profileName.Text?.Length ?? 0) > 0 && (profileEmail.Text?.Length ?? 0) > 0 && (profilePhone.Text?.Length ?? 0) > 7)
                return true;

            // Not awaited, so false returns while the alert is still showing.
            DisplayAlert("Olvidas algo!", "Asegurete de llenar todos los campos", "OK");
            return false;
        }
    }
}
