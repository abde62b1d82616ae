/*
 * Builds the whole search page in code, with every binding resolved by property name against the
 * page's BindingContext. The root grid has an auto-height header row and a star-height content
 * row. Two headers share row 0, and the IsAsset flag and its negation make exactly one of them
 * visible. The location-tag shade, the location-tag panel and the busy overlay span both rows, and
 * they are added in that order after the content, so each one draws above what came before. Helper
 * methods build the repeated pieces, and event-to-command behaviors route taps and typing to
 * view-model commands.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using MvvmCross.Forms.Views;
using PelteRix.Behaviours;
using PelteRix.Controls;
using PelteRix.Converters;
using PelteRix.ViewModels.Auth;
using TouchEffect;

namespace PelteRix.Views.Auth
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SearchItem : MvxContentPage<SearchItemViewModel>
    {
        /// <summary>
        /// Fills the header backgrounds, the "Recent" caption and the tag panel's top bar;
        /// PressedColor is the background that pressed buttons take, and BusyColor tints the busy
        /// overlay.
        /// </summary>
        private static readonly Color HeaderColor = Color.FromHex("#6767FE");
        private static readonly Color PressedColor = Color.FromHex("#4D4DBE");
        private static readonly Color BusyColor = Color.FromHex("#6D7278");

        public SearchItem()
        {
            // Runs the hand-written layout builder below instead of loading XAML, so the page's
            // visuals exist as soon as it is constructed.
            InitializeComponent();
        }

        /// <summary>
        /// Creates one NegateBooleanConverter instance and shares it between the item header, the
        /// tag list and the tag panel, so each IsAsset or IsDefaultMessageVisible flag drives a
        /// pair of opposite views. The asset header's rows add up to 160 units (50 + 60 + 50) and
        /// the item header's to 110, and the auto-height root row takes whichever header is
        /// visible. The serial filter gets a top margin of -10, which lifts it 10 units into the
        /// gap above. Because all overlays sit in row 0 with a row span of 2, they cover both
        /// headers and the lists.
        /// </summary>
        private void InitializeComponent()
        {
            var negateBoolean = new NegateBooleanConverter();
            Resources = new ResourceDictionary();
            Resources.Add("negateBoolean", negateBoolean);
            NavigationPage.SetHasNavigationBar(this, false);

            var root = new Grid { RowSpacing = 0 };
            root.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            root.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            root.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            // Header shown for assets: title, search and serial number filter
            var assetHeader = new Grid { BackgroundColor = HeaderColor };
            Grid.SetRow(assetHeader, 0);
            Grid.SetColumn(assetHeader, 0);
            assetHeader.SetBinding(VisualElement.IsVisibleProperty, "IsAsset");
            assetHeader.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
            assetHeader.RowDefinitions.Add(new RowDefinition { Height = new GridLength(60) });
            assetHeader.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
            assetHeader.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            assetHeader.Children.Add(CreateTitleBar());
            assetHeader.Children.Add(CreateSearchFrame(1, new Thickness(15, 0, 15, 0), "SearchedItem", "Search"));
            assetHeader.Children.Add(CreateSearchFrame(2, new Thickness(15, -10, 15, 0), "SearchedSerialFilter", "Filter Serial Number"));
            root.Children.Add(assetHeader);

            // Header shown for everything else: title and search
            var itemHeader = new Grid { BackgroundColor = HeaderColor };
            Grid.SetRow(itemHeader, 0);
            Grid.SetColumn(itemHeader, 0);
            itemHeader.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsAsset", converter: negateBoolean));
            itemHeader.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
            itemHeader.RowDefinitions.Add(new RowDefinition { Height = new GridLength(60) });
            itemHeader.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            itemHeader.Children.Add(CreateTitleBar());
            itemHeader.Children.Add(CreateSearchFrame(1, new Thickness(15, 0, 15, 0), "SearchedItem", "Search"));
            root.Children.Add(itemHeader);

            // Recent items and search results
            var content = new Grid { BackgroundColor = Color.White };
            Grid.SetRow(content, 1);
            Grid.SetColumn(content, 0);
            content.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            content.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            content.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(15) });
            content.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            content.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(15) });

            var recentLayout = new StackLayout
            {
                Spacing = 0,
                Margin = new Thickness(0, 6, 0, 0)
            };
            Grid.SetRow(recentLayout, 0);
            Grid.SetColumn(recentLayout, 1);
            recentLayout.SetBinding(VisualElement.IsVisibleProperty, "ShowRecentItems");
            recentLayout.Children.Add(new Label
            {
                Text = "Recent",
                FontSize = 13,
                FontAttributes = FontAttributes.Bold,
                TextColor = HeaderColor
            });

            var recentList = new ListView(ListViewCachingStrategy.RecycleElement)
            {
                SelectionMode = ListViewSelectionMode.None,
                HasUnevenRows = true,
                HeightRequest = 300
            };
            recentList.SetBinding(ItemsView<Cell>.ItemsSourceProperty, "RecentItems");
            recentList.Behaviors.Add(CreateItemTappedBehavior("ItemTapped"));
            recentList.ItemTemplate = new DataTemplate(LoadRecentItemTemplate);
            recentLayout.Children.Add(recentList);
            content.Children.Add(recentLayout);

            var itemsList = new ListView(ListViewCachingStrategy.RecycleElement)
            {
                SelectionMode = ListViewSelectionMode.None,
                HasUnevenRows = true,
                StyleId = "MyListView"
            };
            Grid.SetRow(itemsList, 1);
            Grid.SetColumn(itemsList, 1);
            itemsList.SetBinding(ItemsView<Cell>.ItemsSourceProperty, "Items");
            itemsList.Behaviors.Add(CreateItemTappedBehavior("ItemTapped"));
            itemsList.ItemTemplate = new DataTemplate(LoadItemTemplate);
            content.Children.Add(itemsList);
            MyListView = itemsList;
            root.Children.Add(content);

            // Dimmed background behind the location tag overlay
            var locationShade = new StackLayout
            {
                BackgroundColor = Color.LightGray,
                Opacity = 0.6
            };
            Grid.SetRow(locationShade, 0);
            Grid.SetRowSpan(locationShade, 2);
            Grid.SetColumn(locationShade, 0);
            locationShade.SetBinding(VisualElement.IsVisibleProperty, "ShowLocationTags");
            root.Children.Add(locationShade);

            root.Children.Add(CreateLocationTagsFrame(negateBoolean));

            // Busy overlay
            var busyLayout = new StackLayout
            {
                Spacing = 0,
                BackgroundColor = BusyColor,
                Opacity = 0.9,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            busyLayout.SetBinding(VisualElement.IsVisibleProperty, "IsBusy");
            Grid.SetRow(busyLayout, 0);
            Grid.SetRowSpan(busyLayout, 2);

            var indicator = new ActivityIndicator
            {
                VerticalOptions = LayoutOptions.EndAndExpand,
                HorizontalOptions = LayoutOptions.Center
            };
            indicator.SetBinding(ActivityIndicator.IsRunningProperty, "IsBusy");
            busyLayout.Children.Add(indicator);

            busyLayout.Children.Add(new Label
            {
                Text = "Please wait...",
                VerticalOptions = LayoutOptions.StartAndExpand,
                TextColor = Color.White,
                FontSize = 16,
                HorizontalOptions = LayoutOptions.Center
            });
            root.Children.Add(busyLayout);

            Content = root;
        }

        private View CreateTitleBar()
        {
            // The 5-unit top margin pushes the back button and the title slightly below the top of
            // the 50-unit title row.
            var titleBar = new StackLayout
            {
                Margin = new Thickness(0, 5, 0, 0),
                Orientation = StackOrientation.Horizontal
            };
            // Row 0 is set here so that both header grids can add the returned bar directly, and
            // it lands in their title row.
            Grid.SetRow(titleBar, 0);
            Grid.SetColumn(titleBar, 0);

            var backButton = new ImageButton
            {
                Margin = new Thickness(5, 0, 0, 0),
                BackgroundColor = Color.Transparent,
                Padding = new Thickness(13),
                Source = "back",
                HeightRequest = 50,
                WidthRequest = 50,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start
            };
            backButton.SetBinding(ImageButton.CommandProperty, "ClosePage");
            // The TouchEff attached values give a 100 ms press animation from transparent to
            // PressedColor; ClosePage is bound both as the button command and as the effect
            // command.
            backButton.SetValue(TouchEff.PressedAnimationDurationProperty, 100);
            backButton.SetValue(TouchEff.RegularBackgroundColorProperty, Color.Transparent);
            backButton.SetValue(TouchEff.PressedBackgroundColorProperty, PressedColor);
            backButton.SetBinding(TouchEff.CommandProperty, "ClosePage");
            titleBar.Children.Add(backButton);

            // The -60 left margin pulls the label back across the back button's 55 units (50 width
            // plus 5 margin), so CenterAndExpand centres it close to the bar's middle rather than
            // in the space to the right of the button.
            var title = new Label
            {
                FontSize = 21,
                TextColor = Color.White,
                Margin = new Thickness(-60, 0, 0, 0),
                FontAttributes = FontAttributes.Bold,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            title.SetBinding(Label.TextProperty, "ItemTypeText");
            titleBar.Children.Add(title);

            return titleBar;
        }

        /// <summary>
        /// Builds a white 40-unit search box for the given header row. It shows a search icon and
        /// an entry whose text binds to textPath. Called with "SearchedItem" in both headers, so
        /// the two boxes edit the same view-model property, and with "SearchedSerialFilter" for the
        /// asset-only serial filter.
        /// </summary>
        private View CreateSearchFrame(int row, Thickness margin, string textPath, string placeholder)
        {
            var frame = new Frame
            {
                BackgroundColor = Color.White,
                HeightRequest = 40,
                Margin = margin,
                Padding = new Thickness(0),
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            // Start alignment keeps the 40-unit frame at the top of its 50- or 60-unit row instead
            // of stretching it.
            Grid.SetRow(frame, row);
            Grid.SetColumn(frame, 0);

            var layout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(0, 0, 0, 5),
                HorizontalOptions = LayoutOptions.Fill
            };
            layout.Children.Add(new Image
            {
                Source = "search",
                Margin = new Thickness(10, 8, 0, 0),
                HeightRequest = 20,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start
            });

            var entry = new ColoredPlaceholder
            {
                TabIndex = 0,
                Placeholder = placeholder,
                FontSize = 16,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            entry.SetBinding(Entry.TextProperty, textPath);
            // Every text change, including each keystroke, runs the FilterItems command, whichever
            // of the search boxes the text is in.
            var textChanged = new EventToCommandBehavior();
            textChanged.SetValue(EventToCommandBehavior.EventNameProperty, "TextChanged");
            textChanged.SetBinding(EventToCommandBehavior.CommandProperty, "FilterItems");
            entry.Behaviors.Add(textChanged);
            layout.Children.Add(entry);

            frame.Content = layout;
            return frame;
        }

        /// <summary>
        /// Builds the full-page location-tag panel, which is shown while ShowLocationTags is true.
        /// It holds a header bar with close and clear buttons, a scan prompt or the scanned-tag
        /// list, and an OK button row. Its rows and span match the grey shade added just before it,
        /// so the panel sits on top of the shade.
        /// </summary>
        private View CreateLocationTagsFrame(IValueConverter negateBoolean)
        {
            var frame = new Frame
            {
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                BackgroundColor = Color.White
            };
            frame.SetBinding(VisualElement.IsVisibleProperty, "ShowLocationTags");
            Grid.SetRow(frame, 0);
            Grid.SetRowSpan(frame, 2);
            Grid.SetColumn(frame, 0);

            var layout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Padding = new Thickness(0)
            };

            // A horizontal bar: the close button on the left, the title expanding in the middle
            // and the clear button on the right.
            var header = new StackLayout
            {
                BackgroundColor = HeaderColor,
                Orientation = StackOrientation.Horizontal,
                Spacing = 0
            };

            var closeButton = new ImageButton
            {
                Margin = new Thickness(-5, 0, 10, 0),
                BackgroundColor = Color.Transparent,
                Padding = new Thickness(15),
                Source = "back",
                HeightRequest = 60,
                WidthRequest = 50,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start
            };
            closeButton.SetBinding(ImageButton.CommandProperty, "CloseTagsPage");
            closeButton.Triggers.Add(CreatePressedTrigger(typeof(ImageButton), ImageButton.IsPressedProperty, PressedColor));
            header.Children.Add(closeButton);

            header.Children.Add(new Label
            {
                Text = "Scan Location Tags",
                FontSize = 20,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                FontAttributes = FontAttributes.Bold,
                Padding = new Thickness(0, 15, 10, 15),
                TextColor = Color.White
            });

            // Runs CleanScannedTags, and uses the same pressed trigger as the close button to
            // flash PressedColor while it is held.
            var cleanButton = new ImageButton
            {
                IsEnabled = true,
                Opacity = 1,
                Margin = new Thickness(5, 0, 0, 0),
                BackgroundColor = Color.Transparent,
                Padding = new Thickness(15),
                Source = "trash_white",
                HeightRequest = 60,
                WidthRequest = 50,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.End
            };
            cleanButton.SetBinding(ImageButton.CommandProperty, "CleanScannedTags");
            cleanButton.Triggers.Add(CreatePressedTrigger(typeof(ImageButton), ImageButton.IsPressedProperty, PressedColor));
            header.Children.Add(cleanButton);
            layout.Children.Add(header);

            var scanImageLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.End,
                Padding = new Thickness(0, 20, 0, 10)
            };
            // The image and the message below share IsDefaultMessageVisible, and the tag list
            // binds the negated value, so the prompt and the list replace each other.
            scanImageLayout.SetBinding(VisualElement.IsVisibleProperty, "IsDefaultMessageVisible");
            scanImageLayout.Children.Add(new Image
            {
                Source = "scan_rfid",
                HeightRequest = 50
            });
            layout.Children.Add(scanImageLayout);

            var message = new Label
            {
                Text = "To scan location tags pull the trigger.",
                HorizontalTextAlignment = TextAlignment.Center,
                FontSize = 14,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.Center
            };
            message.SetBinding(VisualElement.IsVisibleProperty, "IsDefaultMessageVisible");
            layout.Children.Add(message);

            var tagList = new ListView
            {
                HasUnevenRows = true,
                VerticalOptions = LayoutOptions.Start,
                SelectionMode = ListViewSelectionMode.None
            };
            tagList.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsDefaultMessageVisible", converter: negateBoolean));
            tagList.SetBinding(ItemsView<Cell>.ItemsSourceProperty, "ScannedTagList");
            // Taps on scanned tags go to LocationTagTapped, not to ItemTapped as in the recent and
            // result lists.
            tagList.Behaviors.Add(CreateItemTappedBehavior("LocationTagTapped"));
            tagList.ItemTemplate = new DataTemplate(LoadScannedTagTemplate);
            layout.Children.Add(tagList);

            var buttonGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.Fill,
                Padding = new Thickness(0),
                Margin = new Thickness(0),
                ColumnSpacing = 0
            };
            buttonGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            buttonGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            buttonGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            // Created hidden; it spans both columns of the button grid and runs SetLocation when
            // pressed.
            var okButton = new Button
            {
                IsVisible = false,
                Text = "OK",
                TextColor = Color.SlateGray,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = 60,
                BackgroundColor = Color.LightGray,
                Margin = new Thickness(5, 0, 5, 5),
                FontAttributes = FontAttributes.Bold,
                FontSize = 16
            };
            Grid.SetRow(okButton, 0);
            Grid.SetColumn(okButton, 0);
            Grid.SetColumnSpan(okButton, 2);
            okButton.SetBinding(Button.CommandProperty, "SetLocation");
            okButton.Triggers.Add(CreatePressedTrigger(typeof(Button), Button.IsPressedProperty, Color.LightGray));
            buttonGrid.Children.Add(okButton);
            layout.Children.Add(buttonGrid);

            frame.Content = layout;
            return frame;
        }

        /// <summary>
        /// Builds a behavior that turns a ListView's ItemTapped event into the command at
        /// commandPath. The event arguments are passed through a shared converter from application
        /// resources, so all three lists send their command the same kind of value.
        /// </summary>
        private static EventToCommandBehavior CreateItemTappedBehavior(string commandPath)
        {
            var behavior = new EventToCommandBehavior();
            behavior.SetValue(EventToCommandBehavior.EventNameProperty, "ItemTapped");
            behavior.SetBinding(EventToCommandBehavior.CommandProperty, commandPath);
            // The application-level resources must already hold "LocalItemTappedConverter" as an
            // IValueConverter before this page is built, or this lookup and cast fail during
            // construction.
            behavior.EventArgsConverter = (IValueConverter)Application.Current.Resources["LocalItemTappedConverter"];
            return behavior;
        }

        /// <summary>
        /// Returns a property trigger that sets the background to pressedColor while
        /// isPressedProperty is true. For example, the close button goes from transparent to
        /// PressedColor while held, and the trigger's setters are undone when the press ends, which
        /// restores the earlier background.
        /// </summary>
        private static Trigger CreatePressedTrigger(Type targetType, BindableProperty isPressedProperty, Color pressedColor)
        {
            var trigger = new Trigger(targetType)
            {
                Property = isPressedProperty,
                Value = true
            };
            trigger.Setters.Add(new Setter
            {
                Property = VisualElement.BackgroundColorProperty,
                Value = pressedColor
            });
            return trigger;
        }
    }
}
