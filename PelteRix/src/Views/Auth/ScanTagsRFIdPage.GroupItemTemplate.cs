/*
 * Builds, in code, the list cell for one group of scanned tags. The cell holds a colour bar for
 * the item's category, two text lines, a tag count, and a selected-of-total count that shows only
 * while the group is selected. Two check images sit in the same slot, with their visibility bound
 * against the same IsGroupSelected flag, and there is a next arrow. Taps go to commands on the
 * binding context of groupList, not the cell's, with the group item itself as the parameter.
 * Converters are looked up by key through FindConverter, which checks page resources first and
 * then application resources.
 */
using MvvmCross.Forms.Presenters.Attributes;
using MvvmCross.Forms.Views;
using PelteRix.ViewModels.Auth;
using System;
using PelteRix.Helpers;
using PelteRix.Models.AppModels;
using PelteRix.Services.Abstractions;
using PelteRix.Resources.Localization.iOS;
using PelteRix.Resources.Localization;
using PelteRix.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PelteRix.Services;

namespace PelteRix.Views.Auth
{
    [MvxMasterDetailPagePresentation(MasterDetailPosition.Detail, NoHistory = true, Title = "Scan RFID Tags", Position = MasterDetailPosition.Detail)]
	public partial class ScanTagsRFIdPage : MvxContentPage<ScanTagsRFIdViewModel>
	{
		#region Cosntructors
		/// <summary>
		/// Initializes a new instance of the <see cref="T:PelteRix.Views.Auth.ScanTagsRFIdPage"/> class.
		/// </summary>
		public ScanTagsRFIdPage ()
		{
			// Loads the page's XAML, which may fill this.Resources; FindConverter reads those
			// resources, so cells should be built after this runs.
			InitializeComponent ();
		}
		#endregion

		#region Templates
		/// <summary>
		/// Creates the cell that shows one group of scanned tags.
		/// </summary>
		private ViewCell CreateGroupItemCell ()
		{
			var textColor = Color.FromHex ("#6767FE");

			var grid = new Grid
			{
				RowSpacing = 0,
				Padding = new Thickness (0, 10, 0, 5)
			};
			// Rows are an 18-unit top row and a star row. Columns are 5 for the bar, star for the
			// text, 25 for the check image and 50 for the next arrow.
			grid.RowDefinitions.Add (new RowDefinition { Height = new GridLength (18) });
			grid.RowDefinitions.Add (new RowDefinition { Height = GridLength.Star });
			grid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (5) });
			grid.ColumnDefinitions.Add (new ColumnDefinition { Width = GridLength.Star });
			grid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (25) });
			grid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (50) });

			var categoryBar = new BoxView
			{
				Margin = new Thickness (0, 2, 0, 2),
				VerticalOptions = LayoutOptions.FillAndExpand,
				WidthRequest = 5
			};
			Grid.SetRow (categoryBar, 0);
			// Spanning both rows stretches the bar over the whole cell height.
			Grid.SetRowSpan (categoryBar, 2);
			Grid.SetColumn (categoryBar, 0);
			// The bar colour comes from ItemCategory through the converter stored under
			// "tagbarcolor".
			categoryBar.SetBinding (BoxView.ColorProperty, new Binding ("ItemCategory", converter: FindConverter ("tagbarcolor")));
			grid.Children.Add (categoryBar);

			var infoStack = new StackLayout
			{
				Spacing = 2,
				Padding = new Thickness (10, 0, 0, 0)
			};
			Grid.SetRow (infoStack, 0);
			// The text spans columns 1 and 2, so it runs under the 25-wide check column. That is
			// why primaryLabel has a right margin of 25.
			Grid.SetColumnSpan (infoStack, 2);
			Grid.SetColumn (infoStack, 1);

			var primaryLabel = new Label
			{
				TextColor = Color.Black,
				FontSize = 14,
				FontAttributes = FontAttributes.Bold,
				LineBreakMode = LineBreakMode.TailTruncation,
				Margin = new Thickness (0, 0, 25, 0)
			};
			primaryLabel.SetBinding (Label.TextProperty, new Binding ("PrimaryDisplayText"));
			infoStack.Children.Add (primaryLabel);

			var secondaryLabel = new Label
			{
				FontSize = 13,
				FontAttributes = FontAttributes.Bold,
				LineBreakMode = LineBreakMode.TailTruncation
			};
			secondaryLabel.SetBinding (Label.TextProperty, new Binding ("SecondaryDisplayText"));
			infoStack.Children.Add (secondaryLabel);

			var countStack = new StackLayout
			{
				Orientation = StackOrientation.Horizontal,
				Margin = new Thickness (0, 10, 0, 0)
			};

			var groupImage = new Image
			{
				Margin = new Thickness (0),
				HeightRequest = 18,
				Aspect = Aspect.AspectFit,
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Start,
				Source = "group"
			};
			countStack.Children.Add (groupImage);

			var countLabel = new Label
			{
				FontSize = 13,
				FontAttributes = FontAttributes.Bold,
				TextColor = textColor
			};
			// The format prefixes the count, so a GroupItemCount of 7 shows "TAG COUNT: 7".
			countLabel.SetBinding (Label.TextProperty, new Binding ("GroupItemCount", stringFormat: "TAG COUNT: {0}"));
			countStack.Children.Add (countLabel);

			var selectedCountLabel = new Label
			{
				FontSize = 12,
				TextColor = textColor,
				HorizontalOptions = LayoutOptions.EndAndExpand,
				VerticalOptions = LayoutOptions.Center
			};
			// The spans below build "(SelectedCount/GroupItemCount)". For example, 3 selected out
			// of 7 shows "(3/7)". The label is visible only while IsGroupSelected is true.
			selectedCountLabel.SetBinding (VisualElement.IsVisibleProperty, new Binding ("IsGroupSelected"));
			var formattedCount = new FormattedString ();
			formattedCount.Spans.Add (new Span { Text = "(" });
			var selectedSpan = new Span ();
			selectedSpan.SetBinding (Span.TextProperty, new Binding ("SelectedCount"));
			formattedCount.Spans.Add (selectedSpan);
			formattedCount.Spans.Add (new Span { Text = "/" });
			var totalSpan = new Span ();
			totalSpan.SetBinding (Span.TextProperty, new Binding ("GroupItemCount"));
			formattedCount.Spans.Add (totalSpan);
			formattedCount.Spans.Add (new Span { Text = ")" });
			selectedCountLabel.FormattedText = formattedCount;
			countStack.Children.Add (selectedCountLabel);

			infoStack.Children.Add (countStack);
			grid.Children.Add (infoStack);

			// Both selection stacks occupy column 2. Which one shows depends on IsGroupSelected,
			// read directly here and through the "negateBoolean" converter for the other stack.
			var selectedStack = CreateSelectionStack ("selection");
			selectedStack.SetBinding (VisualElement.IsVisibleProperty, new Binding ("IsGroupSelected"));
			grid.Children.Add (selectedStack);

			var unselectedStack = CreateSelectionStack ("unselected");
			unselectedStack.SetBinding (VisualElement.IsVisibleProperty, new Binding ("IsGroupSelected", converter: FindConverter ("negateBoolean")));
			grid.Children.Add (unselectedStack);

			var nextFrame = new Frame
			{
				BorderColor = Color.Transparent,
				BackgroundColor = Color.Transparent,
				Padding = new Thickness (5)
			};
			Grid.SetRow (nextFrame, 0);
			Grid.SetRowSpan (nextFrame, 2);
			Grid.SetColumn (nextFrame, 3);
			var nextTap = new TapGestureRecognizer ();
			// The command is read from groupList's BindingContext because the cell's own
			// BindingContext is the group item. The "." binding passes that item as the parameter.
			nextTap.SetBinding (TapGestureRecognizer.CommandProperty, new Binding ("BindingContext.SelectedGroupItemCommand", source: groupList));
			nextTap.SetBinding (TapGestureRecognizer.CommandParameterProperty, new Binding ("."));
			nextFrame.GestureRecognizers.Add (nextTap);

			var nextStack = new StackLayout
			{
				Orientation = StackOrientation.Horizontal
			};
			nextStack.Children.Add (new BoxView
			{
				BackgroundColor = Color.LightGray,
				WidthRequest = 1,
				HorizontalOptions = LayoutOptions.Start
			});
			nextStack.Children.Add (new Image
			{
				HeightRequest = 25,
				WidthRequest = 25,
				Source = "next.png",
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.Center,
				Margin = new Thickness (5, 0, 0, 0)
			});
			nextFrame.Content = nextStack;
			grid.Children.Add (nextFrame);

			// The cell height is fixed at 90, matching the 10 + 5 vertical padding around the grid
			// content.
			return new ViewCell
			{
				Height = 90,
				View = grid
			};
		}

		/// <summary>
		/// Creates the tappable check image that selects or deselects a group.
		/// </summary>
		private StackLayout CreateSelectionStack (string imageSource)
		{
			var stack = new StackLayout
			{
				Orientation = StackOrientation.Horizontal,
				Margin = new Thickness (2)
			};
			// Every stack built here lands in the same slot: column 2, spanning both rows. Each
			// returned stack needs its own visibility binding so they don't overlap.
			Grid.SetRow (stack, 0);
			Grid.SetRowSpan (stack, 2);
			Grid.SetColumn (stack, 2);
			Grid.SetColumnSpan (stack, 1);

			var image = new Image
			{
				Margin = new Thickness (0, 0, 0, 0),
				HeightRequest = 20,
				WidthRequest = 20,
				Aspect = Aspect.AspectFit,
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Start,
				Source = imageSource
			};
			var tap = new TapGestureRecognizer ();
			// Both check images bind the same GroupItemSelectedCommand with the item as parameter.
			// The view model therefore receives the group item whichever image is tapped.
			tap.SetBinding (TapGestureRecognizer.CommandProperty, new Binding ("BindingContext.GroupItemSelectedCommand", source: groupList));
			tap.SetBinding (TapGestureRecognizer.CommandParameterProperty, new Binding ("."));
			image.GestureRecognizers.Add (tap);
			stack.Children.Add (image);

			return stack;
		}

		/// <summary>
		/// Looks up a converter in the page resources, then in the application resources.
		/// </summary>
		private IValueConverter FindConverter (string key)
		{
			object value;
			// Page resources are tried first with TryGetValue, so a missing key there falls
			// through instead of throwing.
			if (this.Resources != null && this.Resources.TryGetValue (key, out value))
				return (IValueConverter)value;
			// The fallback uses the indexer, which throws if the key is missing from the
			// application resources. The cast throws if the stored value is not an
			// IValueConverter.
			return (IValueConverter)Application.Current.Resources[key];
		}
		#endregion
	}
}
