/*
 * Builds in code the list cell for one scanned tag: a grid of five rows and four columns whose
 * children bind to the cell's item for its category colour, selection state, name, badge number,
 * identifier and item number. Most children get a tap recognizer from CreateItemTap that sends
 * ItemIdentifier to a command on the same item. Converters are looked up by key through
 * FindConverter, which checks the page's resources before the application's. The result is a
 * ViewCell returned as object.
 */
using MvvmCross.Forms.Presenters.Attributes;
using MvvmCross.Forms.Views;
using PelteRix.ViewModels.Auth;
using Xamarin.Forms;

namespace PelteRix.Views.Auth
{
    public partial class ScanTagsRFIdPage : MvxContentPage<ScanTagsRFIdViewModel>
    {
        /// <summary>
        /// Each call builds a new grid. None of the bindings sets a source, so they resolve against
        /// the binding context the cell is given, and that item must expose the bound properties
        /// and commands.
        /// </summary>
        private object LoadTagItemTemplate()
        {
            var grid = new Grid
            {
                Margin = new Thickness(0, 0, 0, 0),
                Padding = new Thickness(0, 0, 0, 0),
                ColumnSpacing = 2,
                HorizontalOptions = LayoutOptions.Fill,
                RowSpacing = 2,
                VerticalOptions = LayoutOptions.Center
            };
            // Row 0 is fixed at 20 units for the selection icon and its tap area. Rows 1 to 4 size
            // to their content: name, badge, identifier and number, then the forward button.
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(20) });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            // Column 0 is 5 units wide to fit the category bar. The three star columns split the
            // remaining width equally.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var categoryBar = new BoxView
            {
                Margin = new Thickness(0, 15, 0, 5),
                VerticalOptions = LayoutOptions.FillAndExpand,
                WidthRequest = 5
            };
            Grid.SetRow(categoryBar, 0);
            // Spanning all five rows lets the bar run the full height of the cell. Its 15-unit top
            // margin starts it inside the 20-unit first row.
            Grid.SetRowSpan(categoryBar, 5);
            Grid.SetColumn(categoryBar, 0);
            // If the converter lookup yields null, the binding applies ItemCategory without
            // conversion.
            categoryBar.SetBinding(BoxView.ColorProperty, new Binding("ItemCategory", converter: FindConverter("tagbarcolor")));
            grid.Children.Add(categoryBar);

            var selectionButton = new ImageButton
            {
                Margin = new Thickness(8, 0, 0, 0),
                HeightRequest = 18,
                HorizontalOptions = LayoutOptions.Start,
                Source = "selection"
            };
            Grid.SetRow(selectionButton, 0);
            Grid.SetColumn(selectionButton, 0);
            // Starts in the bar column and spans three columns, so the 8-unit left margin
            // positions the icon.
            Grid.SetColumnSpan(selectionButton, 3);
            selectionButton.SetBinding(ImageButton.CommandProperty, "ItemSelectedCommand");
            selectionButton.SetBinding(ImageButton.CommandParameterProperty, "ItemIdentifier");
            // The icon is visible only while the item's IsSelected is true.
            selectionButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsSelected", BindingMode.TwoWay));
            grid.Children.Add(selectionButton);

            // This empty label is a tap target for the rest of row 0. It is added after the
            // button, so it lies above it. Its 26-unit left margin leaves the icon's area
            // uncovered, so taps there still reach the button.
            var selectionArea = new Label
            {
                Margin = new Thickness(26, 0, 0, 0)
            };
            Grid.SetRow(selectionArea, 0);
            Grid.SetColumn(selectionArea, 0);
            Grid.SetColumnSpan(selectionArea, 4);
            selectionArea.GestureRecognizers.Add(CreateItemTap("ItemSelectedCommand"));
            grid.Children.Add(selectionArea);

            // The negative top margin pulls the name up toward the first row.
            var nameLabel = new Label
            {
                Margin = new Thickness(15, -4, 0, 0),
                Padding = new Thickness(0),
                FontAttributes = FontAttributes.Bold,
                FontSize = 14,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                LineBreakMode = LineBreakMode.WordWrap,
                TextColor = Color.Black,
                VerticalOptions = LayoutOptions.End
            };
            Grid.SetRow(nameLabel, 1);
            Grid.SetColumn(nameLabel, 1);
            Grid.SetColumnSpan(nameLabel, 3);
            nameLabel.SetBinding(Label.TextProperty, "ItemName");
            nameLabel.GestureRecognizers.Add(CreateItemTap("ItemSelectedCommand"));
            grid.Children.Add(nameLabel);

            var badgeLabel = new Label
            {
                Margin = new Thickness(15, 0, 0, 0),
                FontAttributes = FontAttributes.Bold,
                FontSize = 13,
                LineBreakMode = LineBreakMode.WordWrap
            };
            Grid.SetRow(badgeLabel, 2);
            Grid.SetColumn(badgeLabel, 1);
            Grid.SetColumnSpan(badgeLabel, 3);
            badgeLabel.SetBinding(Label.TextProperty, "BadgeNumber");
            badgeLabel.GestureRecognizers.Add(CreateItemTap("ItemSelectedCommand"));
            grid.Children.Add(badgeLabel);

            // This is the only tap target bound to ItemTappedCommand rather than
            // ItemSelectedCommand, and it is styled as a link. It spans columns 1 and 2 so the
            // item number can take column 3 on the same row.
            var identifierLabel = new Label
            {
                Margin = new Thickness(15, 0, 0, 0),
                Padding = new Thickness(0, 7, 0, 7),
                FontSize = 12,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                TextColor = Color.Blue,
                TextDecorations = TextDecorations.Underline,
                VerticalOptions = LayoutOptions.Start
            };
            Grid.SetRow(identifierLabel, 3);
            Grid.SetColumn(identifierLabel, 1);
            Grid.SetColumnSpan(identifierLabel, 2);
            identifierLabel.SetBinding(Label.TextProperty, "ItemIdentifier");
            identifierLabel.GestureRecognizers.Add(CreateItemTap("ItemTappedCommand"));
            grid.Children.Add(identifierLabel);

            var numberLabel = new Label
            {
                Padding = new Thickness(0, 0, 5, 0),
                FontSize = 12,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.End,
                LineBreakMode = LineBreakMode.WordWrap,
                VerticalTextAlignment = TextAlignment.Center
            };
            Grid.SetRow(numberLabel, 3);
            Grid.SetColumn(numberLabel, 3);
            numberLabel.SetBinding(Label.TextProperty, "ItemNumber");
            numberLabel.GestureRecognizers.Add(CreateItemTap("ItemSelectedCommand"));
            grid.Children.Add(numberLabel);

            var bottomArea = new Label
            {
                Padding = new Thickness(0, 0, 0, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(bottomArea, 4);
            Grid.SetColumn(bottomArea, 1);
            Grid.SetColumnSpan(bottomArea, 2);
            bottomArea.GestureRecognizers.Add(CreateItemTap("ItemSelectedCommand"));
            grid.Children.Add(bottomArea);

            // This label shares row 4, column 3 with the forward button. Its visibility comes from
            // ItemCategory through its own converter key. When visible, it gives that cell a tap
            // target for ItemSelectedCommand.
            var forwardPlaceholder = new Label
            {
                BackgroundColor = Color.Transparent
            };
            Grid.SetRow(forwardPlaceholder, 4);
            Grid.SetColumn(forwardPlaceholder, 3);
            forwardPlaceholder.SetBinding(VisualElement.IsVisibleProperty, new Binding("ItemCategory", converter: FindConverter("negateTagMoveVisible")));
            forwardPlaceholder.GestureRecognizers.Add(CreateItemTap("ItemSelectedCommand"));
            grid.Children.Add(forwardPlaceholder);

            // Added last, so it is drawn above the placeholder when both are visible. Its
            // visibility uses the "tagMoveVisible" converter. Tapping it runs ForwardItemCommand
            // with the identifier.
            var forwardButton = new ImageButton
            {
                Margin = new Thickness(0, 0, 0, 2),
                Padding = new Thickness(30, 0, 0, 0),
                BackgroundColor = Color.Transparent,
                HeightRequest = 40,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                InputTransparent = false,
                Source = "forward",
                WidthRequest = 100
            };
            Grid.SetRow(forwardButton, 4);
            Grid.SetColumn(forwardButton, 3);
            forwardButton.SetBinding(ImageButton.CommandProperty, "ForwardItemCommand");
            forwardButton.SetBinding(ImageButton.CommandParameterProperty, "ItemIdentifier");
            forwardButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("ItemCategory", converter: FindConverter("tagMoveVisible")));
            grid.Children.Add(forwardButton);

            // Wrapping the grid in a ViewCell lets a list view host it and pass it each item as
            // its binding context.
            return new ViewCell { View = grid };
        }

        /// <summary>
        /// Every tap target built here sends the item's ItemIdentifier as the parameter, so
        /// commands can tell which tag was touched. Only the command path varies.
        /// </summary>
        private static TapGestureRecognizer CreateItemTap(string commandPath)
        {
            var tap = new TapGestureRecognizer();
            tap.SetBinding(TapGestureRecognizer.CommandProperty, commandPath);
            tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, "ItemIdentifier");
            return tap;
        }

        private IValueConverter FindConverter(string key)
        {
            // A converter in the page's own resources takes precedence over one with the same key
            // in the application.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value as IValueConverter;
            // The ResourceDictionary indexer throws when the key is missing. The "as" cast returns
            // null when the stored value is not an IValueConverter.
            return Application.Current.Resources[key] as IValueConverter;
        }
    }
}
