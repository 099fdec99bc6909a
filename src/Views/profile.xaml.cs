using System;
using System.Linq;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using VeldeZo.Views;
namespace VeldeZo.Views {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class profile : ContentPage {
		SQLite.SQLiteAsyncConnection _connection;
		GenericClasses.FacebookUser _profile;
		
		/// <summary>
		/// Each new profile page takes over App.PostSuccessFacebookAction, so a sign-in reloads the
		/// latest page built.
		/// </summary>
		public profile ()
		{
			InitializeComponent ();
			_connection = DependencyService.Get<ISQLiteDb>().GetConnection();
	
			// Asigno acciones a métodos de clase
			App.PostSuccessFacebookAction = FbGetInfoAsync;

		}
	
		protected override void OnAppearing()
		{
			base.OnAppearing();
			// Reloading on every appearance shows the edits made in ProfileEdit on return.
			LoadData();
		}

		async void LoadData()
		{
			_profile = await App.db.GetFbUser();
			// OnAppearing runs on every visit, so the edit item is added only once.
			int items = ToolbarItems.Count();
			if (items < 1)
			{
                // OnPlatform takes iOS, Android and WinPhone values in that order, so Android uses
                // the bare file name.
                string uri = string.Format("{0}{1}", Device.OnPlatform("Icons/", "", "Assets/Icons/"), "iconpencil.png");
                ToolbarItems.Add(new ToolbarItem("Filter", uri, async () =>
                {
                    // A stored profile has id_FacebookUser 1; no profile gives 0, which counts as
                    // not signed in.
                    if ((_profile?.id_FacebookUser ?? 0) >= 1)
                    {
                        await Navigation.PushAsync(new ProfileEdit() { Title = "Edita tu perfil" }, true);
                    }
                    else {
                        await DisplayAlert("Información", "Ups! Al parecer no has iniciado sesión, inicia sesión luego edita", "Ok");
                    }
                }));
			}

			try
			{
				if (_profile != null)
				{
					profilePic.Source = _profile.Picture;
					profileName.Text = _profile.Name;
					profileEmail.Text = _profile.Email;
					profileGender.Text = _profile.Gender;
					profilePhone.Text = _profile.Phone;
					btnFbLogin.IsVisible = false;
					info.IsVisible = true;
				}
				else {
					// With no stored profile, the login button stays and the details are hidden.
					info.IsVisible = false;
				}
			}
			catch (Exception)
			{
				Console.WriteLine("profilenull");
			}
		}

		async void FbGetInfoAsync(string tkn)
		{
			// An empty or null token is ignored.
			if (tkn != "" && tkn != null)
			{
				var success = await App.db.GetFBProfileDB(tkn);

				if (success)
				{
					LoadData();
				}
				
			}
		}
	}
}
