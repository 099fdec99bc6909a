/*
 * When the page appears, it reads one item's images from the local SQLite database and builds a
 * swipeable carousel from them. The constructor stores the item and opens the connection,
 * OnAppearing queries and filters, and nueva_pagina builds each child page with a caption, the
 * image and a loading spinner.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SQLite;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using VeldeZo.GenericClasses;
using VeldeZo.Models;
using VeldeZo.ViewModels;

namespace VeldeZo.Views
{
    public partial class gallerypage : CarouselPage
    {
		TCItem tcitem;
        SQLiteAsyncConnection _connection;
        public gallerypage(TCItem _tcitem)
        {
            InitializeComponent();
			this.tcitem = _tcitem;
            // The ISQLiteDb implementation must be registered with DependencyService on each
            // platform.
            _connection = DependencyService.Get<ISQLiteDb>().GetConnection();
		}
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            NavigationPage.SetHasNavigationBar(this, false);
            var itemimage = await _connection.Table<ItemImage>()
            .Where(o => o.id_item.Equals(tcitem.id_item))
            .ToListAsync();
            // Filtering happens in memory, and isfeature is compared as a string, so every value
            // except "1", null included, is kept.
            List<ItemImage> _itemimage = itemimage.Where(x => x.isfeature !="1").ToList();
            foreach (ItemImage image in _itemimage)
            {
                // Each remaining image becomes one swipeable child page.
                Children.Add(nueva_pagina(image.description, image .urlImage));
            }
        }

        public ContentPage nueva_pagina(string strpage,string img)
        {
            // Top padding is 40 on iOS and Android and 0 on Windows Phone.
            Thickness padding = new Thickness(0, Device.OnPlatform(40, 40, 0), 0, 0);

            // urlImage must be an absolute URI, since new Uri throws on null or relative text.
            UriImageSource source = new UriImageSource
            {
                Uri = new Uri(img)
            };

            Label lblpage = new Label {Text = strpage, FontSize = Device.GetNamedSize (NamedSize.Large, typeof(Label))};
            lblpage.HorizontalOptions = LayoutOptions.Center;
            FullScreenImage fullscreenimage = new FullScreenImage
            {
                Source = source,
                Aspect = Aspect.Fill,
                VerticalOptions = LayoutOptions.Center
            };

            ActivityIndicator indicator = new ActivityIndicator { Color = new Color(.5) };
            // The spinner runs while the image's IsLoading is true.
            indicator.SetBinding(ActivityIndicator.IsRunningProperty, "IsLoading");
            indicator.BindingContext = fullscreenimage;

            StackLayout rLayoutpage = new StackLayout
                {
                    VerticalOptions = LayoutOptions.Center,
                    Children = {lblpage, fullscreenimage, indicator }
                     };
            return new ContentPage { Padding = padding, Content = rLayoutpage };
        }
    }
}
