/*
 * Builds the row template for the page's list in code. The constructor loads the page's markup,
 * then gives MyListView a template that the list calls to build each row. Each row is a one-row
 * grid: a thin colored strip on the left whose color is bound through a converter to the item's
 * RecordStatus, and two stacked labels bound to Item and ItemIdentifier.
 */
using MvvmCross.Forms.Views;
using Xamarin.Forms;

namespace PelteRix.Views
{
    public partial class CountSummaryPage : MvxContentPage<ViewModels.CountSummaryViewModel>
    {
        public CountSummaryPage()
        {
            // Runs first so that MyListView exists before its template is assigned below.
            InitializeComponent();
            // The factory runs for each cell the list creates, so no control is shared between
            // rows; bindings resolve against each row's item.
            MyListView.ItemTemplate = new DataTemplate(() =>
            {
                // A fixed 50-unit row; column 0 is 5 wide for the status strip, column 1 takes the
                // remaining width.
                var grid = new Grid()
                {
                    RowDefinitions =
                    {
                        new RowDefinition
                        {
                            Height = 50
                        }
                    },
                    ColumnDefinitions =
                    {
                        new ColumnDefinition
                        {
                            Width = 5
                        },
                        new ColumnDefinition
                        {
                            Width = GridLength.Star
                        }
                    }
                };
                // A 5-wide strip matching column 0, filling the row height minus a vertical margin
                // of 5 on each side.
                BoxView boxView = new BoxView
                {
                    Margin = new Thickness(0, 5),
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    WidthRequest = 5,
                    HeightRequest = 20,
                };
                // Uses the page's converter if one exists, else the application's; a missing
                // application key throws, and a non-converter value gives no converter.
                boxView.SetBinding(BoxView.ColorProperty, "RecordStatus", converter: (Resources.TryGetValue("piRecordStatusColor", out var statusConverter) ? statusConverter : Application.Current.Resources["piRecordStatusColor"]) as IValueConverter);
                grid.Children.Add(boxView, 0, 0);
                var stackLayout = new StackLayout
                {
                    Margin = new Thickness
                    {
                        Bottom = 0,
                        Top = 0,
                        Left = 0,
                        Right = 0,
                    },
                    Orientation = StackOrientation.Vertical,
                    Spacing = 0,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                };
                // The bold first line; tail truncation keeps long text on one line.
                var label = new Label()
                {
                    FontSize = 16,
                    FontAttributes = FontAttributes.Bold,
                    LineBreakMode = LineBreakMode.TailTruncation,
                    Padding = new Thickness
                    {
                        Bottom = 0,
                        Top = 0,
                        Left = 0,
                        Right = 0,
                    },
                    HorizontalOptions = LayoutOptions.Start
                };
                label.SetBinding(Label.TextProperty, "Item");
                stackLayout.Children.Add(label);
                // The second line, the same as the first but not bold.
                var label1 = new Label
                {
                    FontSize = 16,
                    LineBreakMode = LineBreakMode.TailTruncation,
                    Padding = new Thickness
                    {
                        Bottom = 0,
                        Top = 0,
                        Left = 0,
                        Right = 0,
                    },
                    HorizontalOptions = LayoutOptions.Start
                };
                label1.SetBinding(Label.TextProperty, "ItemIdentifier");
                stackLayout.Children.Add(label1);
                grid.Children.Add(stackLayout, 1, 0);
                return new ViewCell
                {
                    View = grid
                };
            });
        }
    }
}
