/*
 * Sets up the app: the constructor marks global loading, loads the XAML, sets the main page and
 * creates the static database that other code reaches through App.db. On start it subscribes to
 * the "general" push topic and keeps the device token in the persisted Properties under one key.
 * GotoMain hands out an action that swaps the root page for a new main page showing the profile
 * view.
 */
using System;
using VeldeZo.DataBase;
using VeldeZo.Views;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.FirebasePushNotification;

namespace VeldeZo
{
    public partial class App : Application
    {
        /// <summary>
        /// A single instance is shared through the class and is replaced each time an App is
        /// constructed.
        /// </summary>
        static public DataDB db;
    
    public App ()
		{
			this.IsGlobalLoading = true;
            InitializeComponent ();
            MainPage = new VeldeZo.MainPage();
            db = new DataDB();
        }
        public static INavigation GlobalNavigation
        {
            get;
            internal set;
        }
        public bool IsGlobalLoading
        {
            get;
            set;
        }

        public static Action<string> PostSuccessFacebookAction
        {
            get;
            set;
        }

        protected override async void OnStart()
        {
            string idDevice = "idDevice";
            CrossFirebasePushNotification.Current.Subscribe("general");
            CrossFirebasePushNotification.Current.OnTokenRefresh += (s, p) => {
                Application.Current.Properties[idDevice] = p.Token;
            };

            // Replaced at every start once the token is known, and by each refreshed token, so a
            // token that changes never leaves the old one stored.
            if (!Application.Current.Properties.ContainsKey(idDevice) || !string.IsNullOrEmpty(CrossFirebasePushNotification.Current.Token))
                Application.Current.Properties[idDevice] = CrossFirebasePushNotification.Current.Token;
        }   

        protected override void OnSleep ()
        {
        }

        protected override void OnResume ()
        {
        }

        public static System.Action GotoMain
        {
            get
            {
                // Each read returns a new action, and the pages are built only when the action
                // runs.
                return () => {
                    Application.Current.MainPage = new MainPage()
                    {
                        Detail = new NavigationPage(new VeldeZo.Views.profile())
                    };
                };
            }
        }
    }
}
