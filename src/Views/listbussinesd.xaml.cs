/*
 * Shows a business's items from the local database in a list, with a spinner running while they
 * load, and opens a detail page when an item is tapped.
 */
using System;
using System.Collections.Generic;
using VeldeZo.GenericClasses;
using VeldeZo.LocalDB;
using VeldeZo.ViewModels;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VeldeZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class listbussinesd : ContentPage
    {

        string _idbussines;
        /// <summary>
        /// Without an argument, the page lists the items of business id "1".
        /// </summary>
        public listbussinesd(string idbuss = "1")
        {
            _idbussines = idbuss;
            InitializeComponent();
        }
        protected override async  void OnAppearing()
        {
            cargando.IsRunning = true;
            cargando.IsVisible = true;
            List<TCItem> listTCI = await App.db.GetTCItemsDB("bussines", _idbussines, 0, 100,0);

            // Only the first load fills the list, so later appearances run the query again but
            // keep the items already shown.
            if (TCItemView.ItemsSource == null)
                TCItemView.ItemsSource = listTCI;
            cargando.IsRunning = false;
            cargando.IsVisible = false;

        }
        async void OnItemSelected(object sender, ItemTappedEventArgs e)
        {
        
            var item = (TCItem)e.Item;
            OpenPage(item);
            
        }
        async void OpenPage(TCItem item)
        {

                    // The tapped item is passed into the detail page, which is pushed onto this
                    // page's navigation stack.
                    await Navigation.PushAsync(new itemdetail(item) {  Title = "Propiedad" });
                
            }
        }

    }
