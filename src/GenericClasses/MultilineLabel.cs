/*
 * Adds a bindable integer Lines property to the Xamarin.Forms Label, so XAML and data bindings can
 * set it.
 */
using Xamarin.Forms;

namespace VeldeZo.GenericClasses
{
    public class MultilineLabel : Label
    {
        private static int _defaultLineSetting = -1;
        /// <summary>
        /// Defaults to -1; one-way binding only pushes source values into the label.
        /// </summary>
        public static readonly BindableProperty LinesProperty = BindableProperty.Create("Lines", typeof(int), typeof(MultilineLabel), _defaultLineSetting, BindingMode.OneWay);
        public int Lines
        {
            get
            {
                return (int)GetValue(LinesProperty);
            }
            set
            {
                SetValue(LinesProperty, value);
            }
        }
    }
}
