/*
 * Xamarin.Forms page with no logic beyond loading its compiled XAML layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VeldeZo.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class page2 : ContentPage
	{
		public page2 ()
		{
			// Creates the XAML-declared controls, so they exist only after this call.
			InitializeComponent ();
		}
	}
}
