/*
 * Builds the row cell used to show a scanned item: a grid holding a horizontal row with the item's
 * name and identifier stacked on the left and a selection image on the right. Each view is bound
 * by property name, so values come from whatever BindingContext the returned cell is given.
 */
using MvvmCross.Base;
using MvvmCross.Forms.Views;
using MvvmCross.Plugin.Messenger;
using MvvmCross.ViewModels;
using PelteRix.ViewModels.Auth;
using PelteRix.Views.Auth;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelteRix.Views.Auth
{
    public partial class SearchItem : MvxContentPage<SearchItemViewModel>
    {
        private static ViewCell CreateItemCell()
        {
            var grid = new Grid();
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            // The fixed 30-unit column takes no child of its own, because the row below spans both
            // columns.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(30) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var row = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 0
            };
            Grid.SetRow(row, 0);
            Grid.SetColumn(row, 0);
            // Spanning both columns lets the row use the full width (30 units plus the remaining
            // star width).
            Grid.SetColumnSpan(row, 2);

            // The text block's height is fixed at 60. Its left padding of 10 adds to each label's
            // left padding of 5, so the text starts 15 units from the edge.
            var texts = new StackLayout
            {
                Padding = new Thickness(10, 0, 0, 0),
                HeightRequest = 60,
                Spacing = 0,
                Orientation = StackOrientation.Vertical
            };

            var nameLabel = new Label
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Padding = new Thickness(5, 10, 5, 0),
                FontSize = 14,
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start,
                TextColor = Color.Blue,
                VerticalTextAlignment = TextAlignment.End
            };
            // The binding path is a plain string, so renaming the ItemName property breaks it
            // silently at runtime, not at compile time.
            nameLabel.SetBinding(Label.TextProperty, "ItemName");
            texts.Children.Add(nameLabel);

            var identifierLabel = new Label
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                FontSize = 13,
                Padding = new Thickness(5, 0, 5, 7),
                TextColor = Color.Black,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalTextAlignment = TextAlignment.Start
            };
            identifierLabel.SetBinding(Label.TextProperty, "ItemIdentifier");
            texts.Children.Add(identifierLabel);

            row.Children.Add(texts);

            // EndAndExpand pushes the 24x24 image to the far right of the row, and the right
            // margin of 20 keeps it off the edge.
            var selectionImage = new Image
            {
                Source = "selection",
                HeightRequest = 24,
                WidthRequest = 24,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Margin = new Thickness(0, 0, 20, 0)
            };
            // The image shows only while IsSelected is true.
            selectionImage.SetBinding(VisualElement.IsVisibleProperty, "IsSelected");
            row.Children.Add(selectionImage);

            grid.Children.Add(row);

            // Each call builds a new set of views, so no two cells share a view instance.
            return new ViewCell { View = grid };
        }
    }
}
