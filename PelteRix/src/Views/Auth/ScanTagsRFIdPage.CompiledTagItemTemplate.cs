/*
 * Builds the visual layout for one list item. LoadDataTemplate creates a ViewCell holding a Grid
 * with five rows and four columns. It fills the grid with a coloured side bar, a selection icon,
 * labels and a forward button, and binds each of them to properties of whatever object becomes the
 * cell's binding context. Taps on the labels go through CreateTap, which binds a fresh recognizer
 * to a command path and passes ItemIdentifier as the parameter, the same parameter the two buttons
 * pass. The three converters come from FindResource, which searches parentValues first and then
 * the application resources, and throws if neither has the key, so each key must be defined before
 * any cell is built.
 */
#pragma warning disable 1591

namespace PelteRix.Views.Auth {
    public partial class ScanTagsRFIdPage : MvvmCross.Forms.Views.MvxContentPage<PelteRix.ViewModels.Auth.ScanTagsRFIdViewModel> {
        
        private sealed partial class ak {
            
            /// <summary>
            /// Returns the finished ViewCell typed as object, and builds a new set of views on
            /// every call. The three FindResource calls below run during construction, so a missing
            /// converter key surfaces here as a KeyNotFoundException and no cell is returned.
            /// </summary>
            internal object LoadDataTemplate() {
                global::Xamarin.Forms.ViewCell viewCell = new global::Xamarin.Forms.ViewCell();
                global::Xamarin.Forms.Grid _dataTemplate;
                // Zero margin and padding with 2 units of spacing keep the rows and columns close
                // together. Center vertical placement lets the cell's height follow the auto-sized
                // rows rather than stretching the grid.
                _dataTemplate = new global::Xamarin.Forms.Grid {
                    Margin = new global::Xamarin.Forms.Thickness(0, 0, 0, 0),
                    Padding = new global::Xamarin.Forms.Thickness(0, 0, 0, 0),
                    ColumnSpacing = 2,
                    HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Fill,
                    RowSpacing = 2,
                    VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center,
                };
                // Row 0 is fixed at 20 units and holds the selection icon and the header tap area.
                // Every row after it is auto-sized, so its height follows whichever views in it
                // are visible.
                _dataTemplate.RowDefinitions.Add(new global::Xamarin.Forms.RowDefinition {
                    Height = (global::Xamarin.Forms.GridLength)(new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("20")),
                });
                _dataTemplate.RowDefinitions.Add(new global::Xamarin.Forms.RowDefinition {
                    Height = (global::Xamarin.Forms.GridLength)(new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("auto")),
                });
                _dataTemplate.RowDefinitions.Add(new global::Xamarin.Forms.RowDefinition {
                    Height = (global::Xamarin.Forms.GridLength)(new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("auto")),
                });
                _dataTemplate.RowDefinitions.Add(new global::Xamarin.Forms.RowDefinition {
                    Height = (global::Xamarin.Forms.GridLength)(new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("auto")),
                });
                _dataTemplate.RowDefinitions.Add(new global::Xamarin.Forms.RowDefinition {
                    Height = (global::Xamarin.Forms.GridLength)(new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("auto")),
                });
                // Column 0 is a fixed 5 units for the category bar. The three star columns split
                // the rest equally: for a 305-wide grid, the three gaps of 2 leave 299, minus 5
                // leaves 294, so each star column is 98.
                _dataTemplate.ColumnDefinitions.Add(new global::Xamarin.Forms.ColumnDefinition {
                    Width = (global::Xamarin.Forms.GridLength)(new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("5")),
                });
                _dataTemplate.ColumnDefinitions.Add(new global::Xamarin.Forms.ColumnDefinition {
                    Width = (global::Xamarin.Forms.GridLength)(new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("*")),
                });
                _dataTemplate.ColumnDefinitions.Add(new global::Xamarin.Forms.ColumnDefinition {
                    Width = (global::Xamarin.Forms.GridLength)(new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("*")),
                });
                _dataTemplate.ColumnDefinitions.Add(new global::Xamarin.Forms.ColumnDefinition {
                    Width = (global::Xamarin.Forms.GridLength)(new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("*")),
                });

                // Spans all five rows in the 5-unit column, so it draws one continuous vertical
                // strip down the item's left edge. The 15 top and 5 bottom margins inset it from
                // the first and last rows.
                global::Xamarin.Forms.BoxView categoryBar = new global::Xamarin.Forms.BoxView();
                categoryBar.SetValue(Xamarin.Forms.Grid.RowProperty, 0);
                categoryBar.SetValue(Xamarin.Forms.Grid.RowSpanProperty, 5);
                categoryBar.SetValue(Xamarin.Forms.Grid.ColumnProperty, 0);
                categoryBar.SetValue(Xamarin.Forms.View.MarginProperty, new global::Xamarin.Forms.Thickness(0, 15, 0, 5));
                categoryBar.SetValue(Xamarin.Forms.View.VerticalOptionsProperty, global::Xamarin.Forms.LayoutOptions.FillAndExpand);
                categoryBar.SetValue(Xamarin.Forms.VisualElement.WidthRequestProperty, 5.0);
                // The bar colour is computed from ItemCategory by the "tagbarcolor" converter. If
                // that key is absent, FindResource throws while the cell is being built.
                categoryBar.SetBinding(global::Xamarin.Forms.BoxView.ColorProperty, new global::Xamarin.Forms.Binding("ItemCategory", converter: (global::Xamarin.Forms.IValueConverter)FindResource("tagbarcolor")));
                _dataTemplate.Children.Add(categoryBar);

                // Spans columns 0 to 2 of row 0 but starts at the left because of Start alignment
                // and the 8-unit margin. Its 18-unit height fits inside the 20-unit first row.
                global::Xamarin.Forms.ImageButton selectionButton = new global::Xamarin.Forms.ImageButton();
                selectionButton.SetValue(Xamarin.Forms.Grid.RowProperty, 0);
                selectionButton.SetValue(Xamarin.Forms.Grid.ColumnProperty, 0);
                selectionButton.SetValue(Xamarin.Forms.Grid.ColumnSpanProperty, 3);
                selectionButton.SetValue(Xamarin.Forms.View.MarginProperty, new global::Xamarin.Forms.Thickness(8, 0, 0, 0));
                // Pressing the icon runs ItemSelectedCommand with the item's ItemIdentifier, which
                // is the same command and parameter most of the labels use through CreateTap.
                selectionButton.SetBinding(global::Xamarin.Forms.ImageButton.CommandProperty, new global::Xamarin.Forms.Binding("ItemSelectedCommand"));
                selectionButton.SetBinding(global::Xamarin.Forms.ImageButton.CommandParameterProperty, new global::Xamarin.Forms.Binding("ItemIdentifier"));
                selectionButton.SetValue(Xamarin.Forms.VisualElement.HeightRequestProperty, 18.0);
                selectionButton.SetValue(Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.Start);
                // The icon is shown only while IsSelected is true. Because the binding is TwoWay,
                // an IsVisible change made on the view is written back to IsSelected.
                selectionButton.SetBinding(global::Xamarin.Forms.VisualElement.IsVisibleProperty, new global::Xamarin.Forms.Binding("IsSelected", global::Xamarin.Forms.BindingMode.TwoWay));
                selectionButton.SetValue(Xamarin.Forms.ImageButton.SourceProperty, new global::Xamarin.Forms.ImageSourceConverter().ConvertFromInvariantString("selection"));
                _dataTemplate.Children.Add(selectionButton);

                // No text is set on this label. It spans all four columns of row 0 and is inset 26
                // units, and its tap recognizer makes that part of the row run
                // ItemSelectedCommand.
                global::Xamarin.Forms.Label headerLabel = new global::Xamarin.Forms.Label();
                headerLabel.SetValue(Xamarin.Forms.Grid.RowProperty, 0);
                headerLabel.SetValue(Xamarin.Forms.Grid.ColumnProperty, 0);
                headerLabel.SetValue(Xamarin.Forms.Grid.ColumnSpanProperty, 4);
                headerLabel.SetValue(Xamarin.Forms.View.MarginProperty, new global::Xamarin.Forms.Thickness(26, 0, 0, 0));
                headerLabel.GestureRecognizers.Add(CreateTap("ItemSelectedCommand"));
                _dataTemplate.Children.Add(headerLabel);

                global::Xamarin.Forms.Label nameLabel = new global::Xamarin.Forms.Label();
                nameLabel.SetValue(Xamarin.Forms.Grid.RowProperty, 1);
                nameLabel.SetValue(Xamarin.Forms.Grid.ColumnProperty, 1);
                nameLabel.SetValue(Xamarin.Forms.Grid.ColumnSpanProperty, 3);
                // The -4 top margin pulls the name up into the space below row 0. End vertical
                // alignment keeps the name against the bottom of row 1 when the row is taller than
                // the text.
                nameLabel.SetValue(Xamarin.Forms.View.MarginProperty, new global::Xamarin.Forms.Thickness(15, -4, 0, 0));
                nameLabel.SetValue(Xamarin.Forms.Label.PaddingProperty, new global::Xamarin.Forms.Thickness(0, 0, 0, 0));
                nameLabel.SetValue(Xamarin.Forms.Label.FontAttributesProperty, new global::Xamarin.Forms.FontAttributesConverter().ConvertFromInvariantString("Bold"));
                nameLabel.SetValue(Xamarin.Forms.Label.FontSizeProperty, new global::Xamarin.Forms.FontSizeConverter().ConvertFromInvariantString("14"));
                nameLabel.SetValue(Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.FillAndExpand);
                // WordWrap lets a long ItemName take several lines. Row 1 is auto-sized, so it
                // grows to fit them instead of cutting the text off.
                nameLabel.SetValue(Xamarin.Forms.Label.LineBreakModeProperty, global::Xamarin.Forms.LineBreakMode.WordWrap);
                nameLabel.SetBinding(global::Xamarin.Forms.Label.TextProperty, new global::Xamarin.Forms.Binding("ItemName"));
                nameLabel.SetValue(Xamarin.Forms.Label.TextColorProperty, global::Xamarin.Forms.Color.Black);
                nameLabel.SetValue(Xamarin.Forms.View.VerticalOptionsProperty, global::Xamarin.Forms.LayoutOptions.End);
                nameLabel.GestureRecognizers.Add(CreateTap("ItemSelectedCommand"));
                _dataTemplate.Children.Add(nameLabel);

                // Shows BadgeNumber in bold across columns 1 to 3 of row 2. It uses the same
                // 15-unit left inset as the name, so the two line up.
                global::Xamarin.Forms.Label badgeLabel = new global::Xamarin.Forms.Label();
                badgeLabel.SetValue(Xamarin.Forms.Grid.RowProperty, 2);
                badgeLabel.SetValue(Xamarin.Forms.Grid.ColumnProperty, 1);
                badgeLabel.SetValue(Xamarin.Forms.Grid.ColumnSpanProperty, 3);
                badgeLabel.SetValue(Xamarin.Forms.View.MarginProperty, new global::Xamarin.Forms.Thickness(15, 0, 0, 0));
                badgeLabel.SetValue(Xamarin.Forms.Label.FontAttributesProperty, new global::Xamarin.Forms.FontAttributesConverter().ConvertFromInvariantString("Bold"));
                badgeLabel.SetValue(Xamarin.Forms.Label.FontSizeProperty, new global::Xamarin.Forms.FontSizeConverter().ConvertFromInvariantString("13"));
                badgeLabel.SetValue(Xamarin.Forms.Label.LineBreakModeProperty, global::Xamarin.Forms.LineBreakMode.WordWrap);
                badgeLabel.SetBinding(global::Xamarin.Forms.Label.TextProperty, new global::Xamarin.Forms.Binding("BadgeNumber"));
                badgeLabel.GestureRecognizers.Add(CreateTap("ItemSelectedCommand"));
                _dataTemplate.Children.Add(badgeLabel);

                // Covers columns 1 and 2 of row 3, which leaves column 3 free for numberLabel on
                // the same row. The 7-unit top and bottom padding makes this label at least 14
                // units taller than its text, and since row 3 is auto-sized, the row grows with
                // it.
                global::Xamarin.Forms.Label identifierLabel = new global::Xamarin.Forms.Label();
                identifierLabel.SetValue(Xamarin.Forms.Grid.RowProperty, 3);
                identifierLabel.SetValue(Xamarin.Forms.Grid.ColumnProperty, 1);
                identifierLabel.SetValue(Xamarin.Forms.Grid.ColumnSpanProperty, 2);
                identifierLabel.SetValue(Xamarin.Forms.View.MarginProperty, new global::Xamarin.Forms.Thickness(15, 0, 0, 0));
                identifierLabel.SetValue(Xamarin.Forms.Label.PaddingProperty, new global::Xamarin.Forms.Thickness(0, 7, 0, 7));
                identifierLabel.SetValue(Xamarin.Forms.Label.FontSizeProperty, new global::Xamarin.Forms.FontSizeConverter().ConvertFromInvariantString("12"));
                identifierLabel.SetValue(Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.FillAndExpand);
                identifierLabel.SetBinding(global::Xamarin.Forms.Label.TextProperty, new global::Xamarin.Forms.Binding("ItemIdentifier"));
                identifierLabel.SetValue(Xamarin.Forms.Label.TextColorProperty, global::Xamarin.Forms.Color.Blue);
                identifierLabel.SetValue(Xamarin.Forms.Label.TextDecorationsProperty, new global::Xamarin.Forms.TextDecorationConverter().ConvertFromInvariantString("Underline"));
                identifierLabel.SetValue(Xamarin.Forms.View.VerticalOptionsProperty, global::Xamarin.Forms.LayoutOptions.Start);
                // Unlike the other labels, a tap here runs ItemTappedCommand rather than
                // ItemSelectedCommand, while still passing ItemIdentifier. Blue underlined text
                // sets it apart as the separate action.
                identifierLabel.GestureRecognizers.Add(CreateTap("ItemTappedCommand"));
                _dataTemplate.Children.Add(identifierLabel);

                // Sits in column 3 of row 3, beside identifierLabel. It fills the column and
                // right-aligns ItemNumber, with 5 units of right padding keeping the text off the
                // edge.
                global::Xamarin.Forms.Label numberLabel = new global::Xamarin.Forms.Label();
                numberLabel.SetValue(Xamarin.Forms.Grid.RowProperty, 3);
                numberLabel.SetValue(Xamarin.Forms.Grid.ColumnProperty, 3);
                numberLabel.SetValue(Xamarin.Forms.Label.PaddingProperty, new global::Xamarin.Forms.Thickness(0, 0, 5, 0));
                numberLabel.SetValue(Xamarin.Forms.Label.FontSizeProperty, new global::Xamarin.Forms.FontSizeConverter().ConvertFromInvariantString("12"));
                numberLabel.SetValue(Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.FillAndExpand);
                numberLabel.SetValue(Xamarin.Forms.Label.HorizontalTextAlignmentProperty, new global::Xamarin.Forms.TextAlignmentConverter().ConvertFromInvariantString("End"));
                numberLabel.SetValue(Xamarin.Forms.Label.LineBreakModeProperty, global::Xamarin.Forms.LineBreakMode.WordWrap);
                numberLabel.SetBinding(global::Xamarin.Forms.Label.TextProperty, new global::Xamarin.Forms.Binding("ItemNumber"));
                numberLabel.SetValue(Xamarin.Forms.Label.VerticalTextAlignmentProperty, new global::Xamarin.Forms.TextAlignmentConverter().ConvertFromInvariantString("Center"));
                numberLabel.GestureRecognizers.Add(CreateTap("ItemSelectedCommand"));
                _dataTemplate.Children.Add(numberLabel);

                // No text is set on this label. It fills columns 1 and 2 of row 4, so taps on the
                // left part of the last row also run ItemSelectedCommand.
                global::Xamarin.Forms.Label footerLabel = new global::Xamarin.Forms.Label();
                footerLabel.SetValue(Xamarin.Forms.Grid.RowProperty, 4);
                footerLabel.SetValue(Xamarin.Forms.Grid.ColumnProperty, 1);
                footerLabel.SetValue(Xamarin.Forms.Grid.ColumnSpanProperty, 2);
                footerLabel.SetValue(Xamarin.Forms.Label.PaddingProperty, new global::Xamarin.Forms.Thickness(0, 0, 0, 0));
                footerLabel.SetValue(Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.FillAndExpand);
                footerLabel.GestureRecognizers.Add(CreateTap("ItemSelectedCommand"));
                _dataTemplate.Children.Add(footerLabel);

                global::Xamarin.Forms.Label moveAreaLabel = new global::Xamarin.Forms.Label();
                moveAreaLabel.SetValue(Xamarin.Forms.Grid.RowProperty, 4);
                moveAreaLabel.SetValue(Xamarin.Forms.Grid.ColumnProperty, 3);
                moveAreaLabel.SetValue(Xamarin.Forms.VisualElement.BackgroundColorProperty, global::Xamarin.Forms.Color.Transparent);
                // This label and forwardButton share row 4, column 3. They use opposite converters
                // on the same ItemCategory, so for a given category one of them shows. The cell
                // then stays tappable either way.
                moveAreaLabel.SetBinding(global::Xamarin.Forms.VisualElement.IsVisibleProperty, new global::Xamarin.Forms.Binding("ItemCategory", converter: (global::Xamarin.Forms.IValueConverter)FindResource("negateTagMoveVisible")));
                // While forwardButton is hidden, this label still gives row 4, column 3 a tap
                // target that runs ItemSelectedCommand.
                moveAreaLabel.GestureRecognizers.Add(CreateTap("ItemSelectedCommand"));
                _dataTemplate.Children.Add(moveAreaLabel);

                global::Xamarin.Forms.ImageButton forwardButton = new global::Xamarin.Forms.ImageButton();
                forwardButton.SetValue(Xamarin.Forms.Grid.RowProperty, 4);
                forwardButton.SetValue(Xamarin.Forms.Grid.ColumnProperty, 3);
                // The 30-unit left padding and EndAndExpand alignment push the forward image
                // toward the right edge of column 3. When the button is visible, its 40-unit
                // height plus the 2-unit bottom margin make the auto-sized row 4 at least 42 units
                // tall.
                forwardButton.SetValue(Xamarin.Forms.View.MarginProperty, new global::Xamarin.Forms.Thickness(0, 0, 0, 2));
                forwardButton.SetValue(Xamarin.Forms.ImageButton.PaddingProperty, new global::Xamarin.Forms.Thickness(30, 0, 0, 0));
                forwardButton.SetValue(Xamarin.Forms.VisualElement.BackgroundColorProperty, global::Xamarin.Forms.Color.Transparent);
                // Runs ForwardItemCommand with the item's ItemIdentifier, so the forward action
                // receives the same identifier as the selection commands.
                forwardButton.SetBinding(global::Xamarin.Forms.ImageButton.CommandProperty, new global::Xamarin.Forms.Binding("ForwardItemCommand"));
                forwardButton.SetBinding(global::Xamarin.Forms.ImageButton.CommandParameterProperty, new global::Xamarin.Forms.Binding("ItemIdentifier"));
                forwardButton.SetValue(Xamarin.Forms.VisualElement.HeightRequestProperty, 40.0);
                forwardButton.SetValue(Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.EndAndExpand);
                // With InputTransparent cleared, taps reach this button and run ForwardItemCommand
                // rather than going to the elements beneath it, such as moveAreaLabel in the same
                // cell.
                forwardButton.SetValue(Xamarin.Forms.VisualElement.InputTransparentProperty, false);
                // Visibility comes from the "tagMoveVisible" converter on ItemCategory, which is
                // the counterpart of the converter on moveAreaLabel.
                forwardButton.SetBinding(global::Xamarin.Forms.VisualElement.IsVisibleProperty, new global::Xamarin.Forms.Binding("ItemCategory", converter: (global::Xamarin.Forms.IValueConverter)FindResource("tagMoveVisible")));
                forwardButton.SetValue(Xamarin.Forms.ImageButton.SourceProperty, new global::Xamarin.Forms.ImageSourceConverter().ConvertFromInvariantString("forward"));
                forwardButton.SetValue(Xamarin.Forms.VisualElement.WidthRequestProperty, 100.0);
                _dataTemplate.Children.Add(forwardButton);

                // The grid becomes the cell's only view, and the cell is what the caller receives.
                viewCell.View = _dataTemplate;
                return viewCell;
            }

            /// <summary>
            /// Each call returns a new recognizer, so every label gets its own instance rather than
            /// sharing one. Both bindings resolve against the label's binding context: commandPath
            /// names the command property on that object, and ItemIdentifier becomes the argument
            /// passed to the command.
            /// </summary>
            private static global::Xamarin.Forms.TapGestureRecognizer CreateTap(string commandPath) {
                global::Xamarin.Forms.TapGestureRecognizer tap = new global::Xamarin.Forms.TapGestureRecognizer();
                tap.SetBinding(global::Xamarin.Forms.TapGestureRecognizer.CommandProperty, new global::Xamarin.Forms.Binding(commandPath));
                tap.SetBinding(global::Xamarin.Forms.TapGestureRecognizer.CommandParameterProperty, new global::Xamarin.Forms.Binding("ItemIdentifier"));
                return tap;
            }

            /// <summary>
            /// Looks up a resource by key in a fixed order, and the first match wins. For example,
            /// if "tagbarcolor" is defined both on an element in parentValues and in the
            /// application resources, the element's value is returned.
            /// </summary>
            private object FindResource(string key) {
                // A null parentValues skips the element search entirely, and the lookup goes
                // straight to the application resources.
                if (parentValues != null) {
                    // Entries are checked in their enumeration order. Entries that are not
                    // VisualElements, and elements without a Resources dictionary, are skipped
                    // rather than treated as errors.
                    foreach (object parent in parentValues) {
                        global::Xamarin.Forms.VisualElement element = parent as global::Xamarin.Forms.VisualElement;
                        if (element != null && element.Resources != null && element.Resources.TryGetValue(key, out object value)) {
                            return value;
                        }
                    }
                }
                // The application resources are the fallback, used only when no parent element has
                // the key. If there is no current Application, this step is skipped as well.
                global::Xamarin.Forms.Application application = global::Xamarin.Forms.Application.Current;
                if (application != null && application.Resources != null && application.Resources.TryGetValue(key, out object applicationValue)) {
                    return applicationValue;
                }
                // Reaching this line means the key was found nowhere. The exception propagates out
                // of LoadDataTemplate, so the cell is never returned.
                throw new global::System.Collections.Generic.KeyNotFoundException("StaticResource not found for key " + key);
            }
        }
    }
}
