/*
 * Builds in code the view for one detail row and exposes it as a DataTemplate. Each time the
 * template is applied, the factory creates a horizontal row of two labels bound to the row item's
 * Description and Value properties.
 */
using Xamarin.Forms;
using MvvmCross.Forms.Views;
using PelteRix.ViewModels;
using Xamarin.Forms.Xaml;

namespace PelteRix.Views
{
    public partial class GeigerTagDetails : MvxContentPage<GeigerTagDetailsViewModel>
    {
        /// <summary>
        /// Template for one detail row: the description on the left, the value on the right.
        /// </summary>
        public static DataTemplate DetailRowTemplate => new DataTemplate(CreateDetailRow);

        /// <summary>
        /// Returns a new view tree on every call, so rows never share controls.
        /// </summary>
        static View CreateDetailRow()
        {
            var descriptionLabel = new Label
            {
                FontSize = 11,
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
            // The binding resolves by property name against the BindingContext the row receives
            // when the template is applied.
            descriptionLabel.SetBinding(Label.TextProperty, "Description");

            // Setting both WidthRequest and MinimumWidthRequest to 100 holds the description
            // column at one width, so values line up across rows.
            var descriptionLayout = new StackLayout
            {
                Padding = new Thickness(10, 5, 5, 5),
                WidthRequest = 100,
                MinimumWidthRequest = 100,
                VerticalOptions = LayoutOptions.Center
            };
            descriptionLayout.Children.Add(descriptionLabel);

            var valueLabel = new Label
            {
                FontSize = 11,
                TextColor = Color.Black,
                HorizontalTextAlignment = TextAlignment.Start
            };
            valueLabel.SetBinding(Label.TextProperty, "Value");

            var valueLayout = new StackLayout
            {
                Padding = new Thickness(5),
                VerticalOptions = LayoutOptions.Center
            };
            valueLayout.Children.Add(valueLabel);

            var row = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 0,
                Padding = new Thickness(5),
                BackgroundColor = Color.White
            };
            // The order of adding sets left-to-right placement: description first, value second.
            row.Children.Add(descriptionLayout);
            row.Children.Add(valueLayout);
            return row;
        }
    }
}
