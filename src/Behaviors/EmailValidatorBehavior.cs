/*
 * Colours an Entry's text red while it is non-empty and fails a simple address pattern, and back
 * to the default colour when it matches or is cleared; the handler is hooked on attach and
 * unhooked on detach.
 */
using System.Text.RegularExpressions;
using Xamarin.Forms;

namespace VeldeZo.Behaviors
{
    /// <summary>
    /// Shows the entry's text in red while it is not an e-mail address.
    /// </summary>
    public class EmailValidatorBehavior : Behavior<Entry>
    {
        static readonly Regex EmailRegex = new Regex(@"^[^@\s]+@[^@\s]+\.[^@\s]+$");

        protected override void OnAttachedTo(Entry entry)
        {
            entry.TextChanged += OnTextChanged;
            base.OnAttachedTo(entry);
        }

        protected override void OnDetachingFrom(Entry entry)
        {
            entry.TextChanged -= OnTextChanged;
            base.OnDetachingFrom(entry);
        }

        void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            var text = e.NewTextValue;
            ((Entry)sender).TextColor = string.IsNullOrEmpty(text) || EmailRegex.IsMatch(text) ? Color.Default : Color.Red;
        }
    }
}
