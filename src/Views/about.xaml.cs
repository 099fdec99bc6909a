/*
 * Page whose layout is loaded from XAML at run time, since compilation is skipped.
 */
using System.Linq;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VeldeZo.Views
{
    [XamlCompilation(XamlCompilationOptions.Skip)]
    public partial class about : ContentPage
    {
		public about()
        {
			InitializeComponent();
        }
    }
}
