/*
 * A page whose four button handlers pass taps on to methods of the InventoryMoveViewModel supplied
 * through the MvvmCross base class. Only the save handler awaits its call; the other three are
 * synchronous. Two static factories build list-cell templates in code. One shows a tag next to its
 * response text, the other a name next to its value, each by property-name bindings on the bound
 * item.
 */
using MvvmCross.Forms.Views;
using PelteRix.Models;
using PelteRix.ViewModels.Auth;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelteRix.Views.Auth
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InventoryMove : MvxContentPage<InventoryMoveViewModel>
    {
        public InventoryMove()
        {
            // Builds the page from its XAML, compiled at build time by the attribute above; it
            // must run before any element or handler declared there is used.
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        /// <summary>
        /// Each handler reads ViewModel from the generic base page, so it depends on MvvmCross
        /// having bound the view model before the button is tapped.
        /// </summary>
        private void LoadRackContainerBtn_Clicked(object sender, System.EventArgs e)
        {
            ViewModel.LoadRackContainer();
        }

        private void StartOverBtn_Clicked(object sender, System.EventArgs e)
        {
            ViewModel.StartOver();
        }

        private void ShowProductsBtn_Clicked(object sender, System.EventArgs e)
        {
            ViewModel.ShowProducts();
        }

        /// <summary>
        /// Event handlers must return void, so async void is used; nothing awaits this handler, and
        /// an exception from Save is not returned to the button.
        /// </summary>
        private async void SaveBtn_Clicked(object sender, System.EventArgs e)
        {
            await ViewModel.Save();
        }

        /// <summary>
        /// Each cell is a 60-unit-high grid whose two star columns share width 3:2. For example, a
        /// 315-wide row minus 15 of horizontal padding leaves 300, split into 180 and 120.
        /// </summary>
        private static DataTemplate CreateTagResponseTemplate()
        {
            // The factory lambda runs for each cell the list creates, so every cell gets its own
            // grid and labels.
            return new DataTemplate(() =>
            {
                var grid = new Grid
                {
                    HeightRequest = 60,
                    Padding = new Thickness(5, 0, 10, 0)
                };
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });

                var tagLabel = new Label
                {
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    Padding = new Thickness(5, 10, 5, 10),
                    FontSize = 11,
                    HorizontalOptions = LayoutOptions.Start,
                    TextColor = Color.Blue,
                    VerticalTextAlignment = TextAlignment.Center
                };
                Grid.SetRow(tagLabel, 0);
                Grid.SetColumn(tagLabel, 0);
                // The path is resolved against each item's binding context; an item without a
                // TagId property leaves this label blank rather than throwing.
                tagLabel.SetBinding(Label.TextProperty, "TagId");
                grid.Children.Add(tagLabel);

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

        /// <summary>
        /// Uses a horizontal stack instead of a grid. The name label asks for 300 units and expands
        /// to fill the space left, which pushes the value label to the end.
        /// </summary>
        private static DataTemplate CreateNameValueTemplate()
        {
            return new DataTemplate(() =>
            {
                var stack = new StackLayout
                {
                    HeightRequest = 60,
                    Orientation = StackOrientation.Horizontal,
                    Padding = new Thickness(5, 0, 10, 0)
                };

                var nameLabel = new Label
                {
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    Padding = new Thickness(5, 10, 5, 10),
                    FontSize = 11,
                    WidthRequest = 300,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    TextColor = Color.Blue,
                    VerticalTextAlignment = TextAlignment.Center
                };
                nameLabel.SetBinding(Label.TextProperty, "Name");
                stack.Children.Add(nameLabel);

                var valueLabel = new Label
                {
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    FontSize = 11,
                    Padding = new Thickness(0, 7, 5, 7),
                    TextColor = Color.Black,
                    HorizontalOptions = LayoutOptions.End,
                    VerticalTextAlignment = TextAlignment.Center
                };
                valueLabel.SetBinding(Label.TextProperty, "Value");
                stack.Children.Add(valueLabel);

                return new ViewCell { View = stack };
            });
        }
    }
}
