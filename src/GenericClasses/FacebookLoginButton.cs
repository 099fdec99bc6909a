/*
 * Empty Xamarin.Forms Button subclass that adds no behavior beyond Button.
 */
using Xamarin.Forms;

namespace VeldeZo.GenericClasses
{
    class FacebookLoginButton : Button
    {
        public FacebookLoginButton()
        {
        }
    }
}
