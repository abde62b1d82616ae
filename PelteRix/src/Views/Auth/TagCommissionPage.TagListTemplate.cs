/*
 * Defines the page's list item template, which shows each item in a blue label inside a
 * single-column grid cell that is 60 units high.
 */
using MvvmCross.Forms.Views;
using PelteRix.ViewModels.Auth;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace PelteRix.Views.Auth
{
    public partial class TagCommissionPage : MvxContentPage<TagCommissionViewModel>
    {
        private static DataTemplate CreateItemTemplate()
        {
            // The factory runs each time the list creates a cell, so every cell gets its own new
            // label and grid.
            return new DataTemplate(() =>
            {
                var label = new Label
                {
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    Padding = new Thickness(5, 10, 5, 10),
                    FontSize = 14,
                    HorizontalOptions = LayoutOptions.Start,
                    TextColor = Color.Blue,
                    VerticalTextAlignment = TextAlignment.Center
                };
                Grid.SetRow(label, 0);
                Grid.SetColumn(label, 0);
                // The "." path binds the whole item, not one of its properties.
                label.SetBinding(Label.TextProperty, ".");

                var grid = new Grid
                {
                    HeightRequest = 60,
                    Padding = new Thickness(5, 0, 10, 0)
                };
                // A single star column gives the label the full width of the cell.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                grid.Children.Add(label);

                return new ViewCell { View = grid };
            });
        }
    }
}
