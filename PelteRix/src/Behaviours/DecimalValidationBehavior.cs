using System.Text.RegularExpressions;
using Xamarin.Forms;

namespace PelteRix.Behaviours
{
    public class DecimalValidationBehavior : Behavior<Entry>
    {
        protected override void OnAttachedTo(Entry entry)
        {
            entry.TextChanged += OnEntryTextChanged;

            base.OnAttachedTo(entry);
        }

        protected override void OnDetachingFrom(Entry entry)
        {
            entry.TextChanged -= OnEntryTextChanged;

            base.OnDetachingFrom(entry);
        }

        static void OnEntryTextChanged(object sender, TextChangedEventArgs args)
        {
            // Allows 0, or up to five digits without a leading zero, with an optional one or two
            // decimals. For example, "12345.67" and "1." pass, while "012" and "123456" fail and
            // bring back the old text. Empty text also fails.
            string input = "^(0|[1-9]\\d{0,4})(\\.\\d{0,2})?$";
            bool entryTextMatchesRegex = Regex.IsMatch(args.NewTextValue ?? string.Empty, input);
            ((Entry)sender).Text = entryTextMatchesRegex ? args.NewTextValue : args.OldTextValue;
        }

    }
}
