/*
 * Builds, in code, the two row layouts that TagCommissionPage can hand to list views: one row per
 * person showing first and last name, and one row per tag response showing a tag id beside its
 * message. Each factory returns a DataTemplate whose lambda runs once per row, so every row gets
 * its own controls. Those controls bind by property-name strings against that row's item, so
 * renaming a property on the item type silently leaves the field blank instead of failing to
 * compile.
 */
using MvvmCross.Forms.Presenters.Attributes;
using MvvmCross.Forms.Views;
using PelteRix.ViewModels.Auth;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelteRix.Views.Auth
{

    [MvxContentPagePresentation(WrapInNavigationPage = true, Animated = true, NoHistory = false)]
    public partial class TagCommissionPage : MvxContentPage<TagCommissionViewModel>
    {
        /// <summary>
        /// The row's background colour comes from the item's "BackgroundColor" property, so the
        /// item itself controls row colour, such as marking a selection.
        /// </summary>
        private static DataTemplate CreatePersonItemTemplate()
        {
            return new DataTemplate(() =>
            {
                var layout = new StackLayout
                {
                    Margin = new Thickness(0, 0, 0, 0),
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 0,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                layout.SetBinding(VisualElement.BackgroundColorProperty, "BackgroundColor");

                var firstNameLabel = new Label
                {
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.Start,
                    FontSize = 16
                };
                firstNameLabel.SetBinding(Label.TextProperty, "FirstName");
                layout.Children.Add(firstNameLabel);

                // The stack uses Spacing 0, so this unbound label holding one space is the only
                // gap between first and last name; removing it runs the names together.
                var separatorLabel = new Label
                {
                    Text = " ",
                    HorizontalOptions = LayoutOptions.Start,
                    FontSize = 16
                };
                layout.Children.Add(separatorLabel);

                var lastNameLabel = new Label
                {
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.Start,
                    FontSize = 16
                };
                lastNameLabel.SetBinding(Label.TextProperty, "LastName");
                layout.Children.Add(lastNameLabel);

                return new ViewCell { View = layout };
            });
        }

        /// <summary>
        /// The grid splits its width 3:2 after padding. For example, a 315-unit row minus 5 + 10
        /// padding leaves 300 units: 180 for the tag id and 120 for the response.
        /// </summary>
        private static DataTemplate CreateTagResponseItemTemplate()
        {
            return new DataTemplate(() =>
            {
                var grid = new Grid
                {
                    HeightRequest = 60,
                    Padding = new Thickness(5, 0, 10, 0)
                };
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });

                var tagIdLabel = new Label
                {
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    Padding = new Thickness(5, 10, 5, 10),
                    FontSize = 11,
                    HorizontalOptions = LayoutOptions.Start,
                    TextColor = Color.Blue,
                    VerticalTextAlignment = TextAlignment.Center
                };
                // The template has no row definitions, so row 0 is the single implicit row sized
                // by the 60-unit HeightRequest.
                Grid.SetRow(tagIdLabel, 0);
                Grid.SetColumn(tagIdLabel, 0);
                tagIdLabel.SetBinding(Label.TextProperty, "TagId");
                grid.Children.Add(tagIdLabel);

                var responseLabel = new Label
                {
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    FontSize = 11,
                    Padding = new Thickness(0, 0, 5, 0),
                    TextColor = Color.Black,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    VerticalTextAlignment = TextAlignment.Center
                };
                Grid.SetRow(responseLabel, 0);
                Grid.SetColumn(responseLabel, 1);
                responseLabel.SetBinding(Label.TextProperty, "ResponseMessage");
                grid.Children.Add(responseLabel);

                return new ViewCell { View = grid };
            });
        }
    }
}
