using System.CodeDom.Compiler;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelteRix.Views.Auth {
	public partial class SearchItem : global::MvvmCross.Forms.Views.MvxContentPage<global::PelteRix.ViewModels.Auth.SearchItemViewModel> {
		// The list rows: the items (greyed when taken), the recent products and the read tags.
		private object LoadItemTemplate () => CreateColoredItemTemplate ().CreateContent ();
		private object LoadRecentItemTemplate () => CreateItemTemplate ().CreateContent ();
		private object LoadScannedTagTemplate () => CreateItemCell ();

		[GeneratedCode ("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")] private global::Xamarin.Forms.ListView MyListView;

		private static DataTemplate CreateItemTemplate ()
		{
			return new DataTemplate (() => {
				var label = new Label {
					Padding = new Thickness (0, 7, 0, 7),
					HorizontalOptions = LayoutOptions.Start,
					FontSize = 16,
					TextColor = Color.FromRgb (77, 77, 190),
				};
				label.SetBinding (Label.TextProperty, "ItemText");

				var layout = new StackLayout {
					Margin = new Thickness (0, 0, 0, 0),
					Orientation = StackOrientation.Horizontal,
					Spacing = 0,
					VerticalOptions = LayoutOptions.CenterAndExpand,
				};
				layout.Children.Add (label);

				return new ViewCell { View = layout };
			});
		}

		private static DataTemplate CreateColoredItemTemplate ()
		{
			return new DataTemplate (() => {
				var layout = new StackLayout {
					Margin = new Thickness (0, 0, 0, 0),
					Orientation = StackOrientation.Horizontal,
					Spacing = 0,
					VerticalOptions = LayoutOptions.CenterAndExpand,
				};
				layout.SetBinding (VisualElement.BackgroundColorProperty, "ItemBackgroundColor");

				var label = new Label {
					Padding = new Thickness (0, 7, 0, 7),
					HorizontalOptions = LayoutOptions.Start,
					FontSize = 16,
				};
				label.SetBinding (Label.TextProperty, "ItemText");
				layout.Children.Add (label);

				return new ViewCell { View = layout };
			});
		}
	}
}
