/*
 * Master-detail root page whose menu lists the section names. Tapping one builds a new page from
 * its factory, wraps it in a new NavigationPage as the Detail and closes the menu. Each change of
 * Detail republishes its Navigation in App.GlobalNavigation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VeldeZo.Views;
using Xamarin.Forms;

namespace VeldeZo
{
    /// <summary>
    /// The root page: a menu whose entries open each section as the Detail, in its own navigation
    /// stack. It starts on Inicio.
    /// </summary>
    public class MainPage : MasterDetailPage
    {
        /// <summary>
        /// Factories rather than instances, so each time a section is opened it starts over as a
        /// new page.
        /// </summary>
        static readonly Dictionary<string, Func<Page>> Sections = new Dictionary<string, Func<Page>>
        {
            { "Inicio", () => new pagemenu() },
            { "Empresas", () => new listcompanies() },
            { "Favoritos", () => new listliked() },
            { "Perfil", () => new profile() },
            { "Acerca de", () => new about() },
        };

        public MainPage()
        {
            var menu = new ListView { ItemsSource = Sections.Keys.ToList() };
            menu.ItemTapped += (sender, e) => Open((string)e.Item);
            Master = new ContentPage { Title = "Menu", Content = menu };
            Open("Inicio");
        }

        void Open(string section)
        {
            var page = Sections[section]();
            page.Title = section;
            Detail = new NavigationPage(page);
            IsPresented = false;
        }

        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            // Open is what sets Detail, so this keeps App.GlobalNavigation on the current
            // section's navigation stack.
            if (propertyName == nameof(Detail))
                App.GlobalNavigation = Detail.Navigation;
        }
    }
}
