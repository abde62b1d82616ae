/*
 * Defines the TagDetails page for a TagDetailsViewModel, which MvvmCross presents without wrapping
 * it in a navigation page and whose XAML is compiled ahead of time. It also builds a row template
 * that places a description label and a value label side by side. Each row binds its background to
 * BgColor and its two labels to Description and Value on whatever item the template is applied to.
 */
using MvvmCross.Forms.Presenters.Attributes;
using MvvmCross.Forms.Views;
using PelteRix.ViewModels.Auth;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelteRix.Views.Auth
{
    [MvxContentPagePresentation(WrapInNavigationPage = false)]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TagDetails : MvxContentPage<TagDetailsViewModel>
    {
        public TagDetails()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Each call returns a new template, and its lambda runs once for each item shown, so every
        /// row gets its own layout and labels.
        /// </summary>
        private static DataTemplate CreateDetailRowTemplate()
        {
            return new DataTemplate(() =>
            {
                var row = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Padding = new Thickness(5, 0, 10, 0),
                    HeightRequest = 50
                };
                row.SetBinding(VisualElement.BackgroundColorProperty, "BgColor");

                // The fixed 100-unit width, which is also the minimum, keeps the descriptions in
                // one aligned column across rows.
                var descriptionLabel = new Label
                {
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    WidthRequest = 100,
                    MinimumWidthRequest = 100,
                    Padding = new Thickness(5, 10, 5, 10),
                    FontSize = 11,
                    VerticalTextAlignment = TextAlignment.Center
                };
                descriptionLabel.SetBinding(Label.TextProperty, "Description");
                row.Children.Add(descriptionLabel);

                // With no fixed width, this label takes the remaining space and starts right after
                // the description.
                var valueLabel = new Label
                {
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    FontSize = 11,
                    Padding = new Thickness(0, 7, 5, 7),
                    TextColor = Color.Black,
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalTextAlignment = TextAlignment.Center
                };
                valueLabel.SetBinding(Label.TextProperty, "Value");
                row.Children.Add(valueLabel);

                return row;
            });
        }
    }
}
