/*
 * Builds the search-criteria page in code, binding its pickers, buttons and overlays to view-model
 * properties and commands.
 */
namespace PelteRix.Views {
    using Xamarin.Forms;
    using MvvmCross.Forms.Views;
    using PelteRix.Controls;
    using PelteRix.Converters;
    using TouchEffect;

    public partial class GeigerBuildBasicSearchList : MvxContentPage<PelteRix.ViewModels.GeigerBuildSearchListViewModel> {

        /// <summary>
        /// Overlays are added after the content so they draw above it, and the timeout banner is
        /// added after the whole grid.
        /// </summary>
        private void InitializeComponent() {
            var resources = new ResourceDictionary();
            Resources = resources;
            resources.Add("negateBoolean", new NegateBooleanConverter());
            NavigationPage.SetHasNavigationBar(this, false);

            // Root grid: header, search criteria, mode buttons and overlays
            var rootGrid = new Grid { RowSpacing = 0 };
            AbsoluteLayout.SetLayoutBounds(rootGrid, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(rootGrid, AbsoluteLayoutFlags.All);
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(160) });
            rootGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            // Header
            var headerGrid = new Grid { BackgroundColor = Color.FromHex("#6767FE") };
            Grid.SetRow(headerGrid, 0);
            Grid.SetColumn(headerGrid, 0);
            headerGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40) });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var headerStack = new StackLayout {
                Margin = new Thickness(0, 5, 0, 0),
                Orientation = StackOrientation.Horizontal
            };
            Grid.SetRow(headerStack, 0);
            Grid.SetColumn(headerStack, 0);

            var backStack = new StackLayout { HorizontalOptions = LayoutOptions.Center };
            var backButton = new ImageButton {
                Margin = new Thickness(5, 0, 0, 0),
                BackgroundColor = Color.Transparent,
                Padding = new Thickness(10),
                CornerRadius = 50,
                Source = "back",
                HeightRequest = 37,
                WidthRequest = 37,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start
            };
            backButton.SetBinding(ImageButton.CommandProperty, "NavigateBackCommand");
            var backPressedTrigger = new Trigger(typeof(ImageButton)) {
                Property = ImageButton.IsPressedProperty,
                Value = true
            };
            backPressedTrigger.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.FromHex("#4D4DBE") });
            backButton.Triggers.Add(backPressedTrigger);
            backStack.Children.Add(backButton);
            headerStack.Children.Add(backStack);

            var titleLabel = new Label {
                Text = "Search List Criteria",
                FontSize = 21,
                TextColor = Color.White,
                Margin = new Thickness(0, 0, 37, 0),
                FontAttributes = FontAttributes.Bold,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            headerStack.Children.Add(titleLabel);
            headerGrid.Children.Add(headerStack);
            rootGrid.Children.Add(headerGrid);

            // Search criteria
            var bodyGrid = new Grid();
            Grid.SetRow(bodyGrid, 1);
            Grid.SetColumn(bodyGrid, 0);
            var bodyStack = new StackLayout();

            // Search field selector
            var searchFieldOuter = new StackLayout { Spacing = 0 };
            var searchFieldInner = new StackLayout {
                Spacing = 0,
                Margin = new Thickness(0, 3, 0, 3),
                Padding = new Thickness(0),
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.Fill
            };
            var searchFieldGrid = new Grid { RowSpacing = 0 };
            searchFieldGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30) });
            searchFieldGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            searchFieldGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var searchFieldCaption = new Label {
                VerticalTextAlignment = TextAlignment.End,
                Text = "Search Field",
                Margin = new Thickness(5, 0, 0, 0),
                Padding = new Thickness(0),
                TextColor = Color.FromHex("#6766F6"),
                VerticalOptions = LayoutOptions.EndAndExpand,
                FontSize = 14
            };
            Grid.SetRow(searchFieldCaption, 0);
            Grid.SetColumn(searchFieldCaption, 0);
            searchFieldGrid.Children.Add(searchFieldCaption);

            var searchFieldValueStack = new StackLayout {
                Padding = new Thickness(0, 0, 0, 4),
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Fill
            };
            Grid.SetRow(searchFieldValueStack, 1);
            Grid.SetColumn(searchFieldValueStack, 0);
            var searchFieldValue = new Label {
                VerticalTextAlignment = TextAlignment.End,
                LineBreakMode = LineBreakMode.TailTruncation,
                TextColor = Color.FromHex("#888888"),
                FontSize = 16,
                Margin = new Thickness(5, 0, 0, 0),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.EndAndExpand
            };
            searchFieldValue.SetBinding(Label.TextProperty, new Binding("SelectedSearchFieldName") { TargetNullValue = "Choose a Search Field..." });
            searchFieldValueStack.Children.Add(searchFieldValue);
            var searchFieldArrow = new Image {
                Source = "down_arrow",
                HeightRequest = 8,
                Margin = new Thickness(0, 0, 5, 4),
                VerticalOptions = LayoutOptions.EndAndExpand,
                HorizontalOptions = LayoutOptions.EndAndExpand
            };
            searchFieldValueStack.Children.Add(searchFieldArrow);
            searchFieldGrid.Children.Add(searchFieldValueStack);

            var searchFieldButton = new Button {
                Opacity = 0,
                BackgroundColor = Color.Transparent
            };
            Grid.SetRow(searchFieldButton, 0);
            Grid.SetColumn(searchFieldButton, 0);
            Grid.SetRowSpan(searchFieldButton, 2);
            searchFieldButton.SetValue(TouchEff.PressedAnimationDurationProperty, 500);
            searchFieldButton.SetValue(TouchEff.PressedOpacityProperty, 0.3);
            searchFieldButton.SetValue(TouchEff.RegularBackgroundColorProperty, Color.Transparent);
            searchFieldButton.SetValue(TouchEff.PressedBackgroundColorProperty, Color.LightGray);
            searchFieldButton.SetBinding(TouchEff.CommandProperty, "SelectSearchFieldCommand");
            searchFieldGrid.Children.Add(searchFieldButton);
            searchFieldInner.Children.Add(searchFieldGrid);

            var searchFieldLine = new BoxView {
                HorizontalOptions = LayoutOptions.Fill,
                Margin = new Thickness(3, 0, 3, 0),
                HeightRequest = 2,
                Color = Color.FromHex("#E1E1E1")
            };
            searchFieldInner.Children.Add(searchFieldLine);
            searchFieldOuter.Children.Add(searchFieldInner);
            bodyStack.Children.Add(searchFieldOuter);

            // Search value selector
            var searchValueOuter = new StackLayout { Spacing = 0 };
            var searchValueInner = new StackLayout {
                Spacing = 0,
                Margin = new Thickness(0, 3, 0, 3),
                Padding = new Thickness(0),
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.Fill
            };
            var searchValueGrid = new Grid { RowSpacing = 0 };
            searchValueGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30) });
            searchValueGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            searchValueGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var searchValueCaption = new Label {
                VerticalTextAlignment = TextAlignment.End,
                Text = "Search Value",
                Margin = new Thickness(5, 0, 0, 0),
                Padding = new Thickness(0),
                TextColor = Color.FromHex("#6766F6"),
                VerticalOptions = LayoutOptions.EndAndExpand,
                FontSize = 14
            };
            Grid.SetRow(searchValueCaption, 0);
            Grid.SetColumn(searchValueCaption, 0);
            searchValueGrid.Children.Add(searchValueCaption);

            var searchValueValueStack = new StackLayout {
                Padding = new Thickness(0, 0, 0, 4),
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Fill
            };
            Grid.SetRow(searchValueValueStack, 1);
            Grid.SetColumn(searchValueValueStack, 0);
            var searchValueValue = new Label {
                VerticalTextAlignment = TextAlignment.End,
                LineBreakMode = LineBreakMode.TailTruncation,
                TextColor = Color.FromHex("#888888"),
                FontSize = 16,
                Margin = new Thickness(5, 0, 0, 0),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.EndAndExpand
            };
            searchValueValue.SetBinding(Label.TextProperty, new Binding("SelectedSearchValue") { TargetNullValue = "Choose a Search Value..." });
            searchValueValueStack.Children.Add(searchValueValue);
            var searchValueArrow = new Image {
                Source = "down_arrow",
                HeightRequest = 8,
                Margin = new Thickness(0, 0, 5, 4),
                VerticalOptions = LayoutOptions.EndAndExpand,
                HorizontalOptions = LayoutOptions.EndAndExpand
            };
            searchValueValueStack.Children.Add(searchValueArrow);
            searchValueGrid.Children.Add(searchValueValueStack);

            var searchValueButton = new Button {
                Opacity = 0,
                BackgroundColor = Color.Transparent
            };
            Grid.SetRow(searchValueButton, 0);
            Grid.SetColumn(searchValueButton, 0);
            Grid.SetRowSpan(searchValueButton, 2);
            searchValueButton.SetValue(TouchEff.PressedAnimationDurationProperty, 500);
            searchValueButton.SetValue(TouchEff.PressedOpacityProperty, 0.3);
            searchValueButton.SetValue(TouchEff.RegularBackgroundColorProperty, Color.Transparent);
            searchValueButton.SetValue(TouchEff.PressedBackgroundColorProperty, Color.LightGray);
            searchValueButton.SetBinding(TouchEff.CommandProperty, "SelectSearchValueCommand");
            searchValueButton.SetBinding(VisualElement.IsEnabledProperty, "CanSelectSearchValue");
            searchValueGrid.Children.Add(searchValueButton);
            searchValueInner.Children.Add(searchValueGrid);

            var searchValueLine = new BoxView {
                HorizontalOptions = LayoutOptions.Fill,
                Margin = new Thickness(3, 0, 3, 0),
                HeightRequest = 2,
                Color = Color.FromHex("#E1E1E1")
            };
            searchValueInner.Children.Add(searchValueLine);
            searchValueOuter.Children.Add(searchValueInner);
            bodyStack.Children.Add(searchValueOuter);

            // Instructions without quick search
            var manualInstructionsStack = new StackLayout {
                Spacing = 0,
                HorizontalOptions = LayoutOptions.Center,
                Margin = new Thickness(15, 10, 15, 10)
            };
            manualInstructionsStack.SetBinding(VisualElement.IsVisibleProperty,
                new Binding("QuickSearchIsEnabled", converter: (IValueConverter)resources["negateBoolean"]));
            var manualInstructions = new Label {
                FontSize = 16,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.Center
            };
            var manualText = new FormattedString();
            manualText.Spans.Add(new Span { Text = "Select your parameters above using the " });
            manualText.Spans.Add(new Span { FontAttributes = FontAttributes.Bold, Text = "Search Field " });
            manualText.Spans.Add(new Span { Text = "and " });
            manualText.Spans.Add(new Span { FontAttributes = FontAttributes.Bold, Text = "Search Value " });
            manualText.Spans.Add(new Span { Text = "controls, then tap one of the buttons below to begin the Geiger search." });
            manualInstructions.FormattedText = manualText;
            manualInstructionsStack.Children.Add(manualInstructions);
            bodyStack.Children.Add(manualInstructionsStack);

            // Quick search
            var quickSearchStack = new StackLayout {
                Spacing = 0,
                HorizontalOptions = LayoutOptions.Center,
                Margin = new Thickness(15, 5, 15, 10)
            };
            quickSearchStack.SetBinding(VisualElement.IsVisibleProperty, "QuickSearchIsEnabled");
            var scanButton = new ImageButton {
                Source = "barcode_scanner",
                HeightRequest = 90,
                BackgroundColor = Color.Transparent
            };
            scanButton.SetBinding(ImageButton.CommandProperty, "StartQuickSearchScanCommand");
            scanButton.SetBinding(VisualElement.IsVisibleProperty, "QuickSearchBarcodeButtonIsVisible");
            quickSearchStack.Children.Add(scanButton);

            var quickInstructions = new Label {
                FontSize = 16,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.Center
            };
            var quickText = new FormattedString();
            quickText.Spans.Add(new Span { Text = "Scan a " });
            var fieldNameSpan = new Span { FontAttributes = FontAttributes.Bold };
            fieldNameSpan.SetBinding(Span.TextProperty, "SelectedSearchFieldName");
            quickText.Spans.Add(fieldNameSpan);
            quickText.Spans.Add(new Span { Text = " " });
            var inputTypeSpan = new Span();
            inputTypeSpan.SetBinding(Span.TextProperty, "QuickSearchInputType");
            quickText.Spans.Add(inputTypeSpan);
            quickText.Spans.Add(new Span { FontAttributes = FontAttributes.Italic, Text = " OR " });
            quickText.Spans.Add(new Span { Text = "make a manual selection with the " });
            quickText.Spans.Add(new Span { FontAttributes = FontAttributes.Bold, Text = "Search Value " });
            quickText.Spans.Add(new Span { Text = "dropdown to begin." });
            quickInstructions.FormattedText = quickText;
            quickSearchStack.Children.Add(quickInstructions);
            bodyStack.Children.Add(quickSearchStack);

            bodyGrid.Children.Add(bodyStack);
            rootGrid.Children.Add(bodyGrid);

            // Mode buttons
            var modeGrid = new Grid { VerticalOptions = LayoutOptions.EndAndExpand };
            Grid.SetRow(modeGrid, 2);
            Grid.SetColumn(modeGrid, 0);
            var modeStack = new StackLayout { Orientation = StackOrientation.Vertical };

            var locateButton = new Button {
                HeightRequest = 65,
                FontSize = 16,
                BackgroundColor = Color.FromHex("#6766F6"),
                TextColor = Color.White,
                Margin = new Thickness(5),
                CornerRadius = 6
            };
            locateButton.SetBinding(Button.TextProperty, "LocatorModeName");
            locateButton.SetBinding(Button.CommandProperty, "StartGeigerSearchLocateCommand");
            locateButton.SetBinding(VisualElement.IsVisibleProperty, "LocatorModeIsVisible");
            var locateStates = new VisualStateGroup { Name = "CommonStates" };
            var locateNormal = new VisualState { Name = "Normal" };
            locateNormal.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.FromHex("#6766F6") });
            locateNormal.Setters.Add(new Setter { Property = VisualElement.OpacityProperty, Value = 1d });
            locateStates.States.Add(locateNormal);
            var locateDisabled = new VisualState { Name = "Disabled" };
            locateDisabled.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.LightGray });
            locateDisabled.Setters.Add(new Setter { Property = VisualElement.OpacityProperty, Value = 0.5 });
            locateStates.States.Add(locateDisabled);
            VisualStateManager.SetVisualStateGroups(locateButton, new VisualStateGroupList { locateStates });
            modeStack.Children.Add(locateButton);

            var validationButton = new Button {
                HeightRequest = 65,
                FontSize = 16,
                TextColor = Color.White,
                Margin = new Thickness(5),
                CornerRadius = 6
            };
            validationButton.SetBinding(Button.TextProperty, "ValidationModeName");
            validationButton.SetBinding(Button.CommandProperty, "StartGeigerSearchValidationCommand");
            validationButton.SetBinding(VisualElement.IsVisibleProperty, "ValidationModeIsVisible");
            var validationStates = new VisualStateGroup { Name = "CommonStates" };
            var validationNormal = new VisualState { Name = "Normal" };
            validationNormal.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.FromHex("#6766F6") });
            validationNormal.Setters.Add(new Setter { Property = VisualElement.OpacityProperty, Value = 1d });
            validationStates.States.Add(validationNormal);
            var validationDisabled = new VisualState { Name = "Disabled" };
            validationDisabled.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.LightGray });
            validationDisabled.Setters.Add(new Setter { Property = VisualElement.OpacityProperty, Value = 0.5 });
            validationStates.States.Add(validationDisabled);
            VisualStateManager.SetVisualStateGroups(validationButton, new VisualStateGroupList { validationStates });
            modeStack.Children.Add(validationButton);

            modeGrid.Children.Add(modeStack);
            rootGrid.Children.Add(modeGrid);

            // Loading overlay
            var loadingDim = new Grid {
                BackgroundColor = Color.FromHex("#6D7278"),
                Opacity = 0.5
            };
            Grid.SetRow(loadingDim, 0);
            Grid.SetColumn(loadingDim, 0);
            Grid.SetRowSpan(loadingDim, 3);
            loadingDim.SetBinding(VisualElement.IsVisibleProperty, "LoadingMessageIsVisible");
            rootGrid.Children.Add(loadingDim);

            var loadingGrid = new Grid();
            Grid.SetRow(loadingGrid, 0);
            Grid.SetColumn(loadingGrid, 0);
            Grid.SetRowSpan(loadingGrid, 3);
            loadingGrid.SetBinding(VisualElement.IsVisibleProperty, "LoadingMessageIsVisible");
            var loadingStack = new StackLayout {
                Spacing = 0,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Opacity = 1
            };
            var loadingFrame = new Frame {
                HeightRequest = 100,
                CornerRadius = 15f,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(20),
                Padding = new Thickness(0),
                BackgroundColor = Color.White,
                BorderColor = Color.FromHex("#4D4DBE")
            };
            var loadingContent = new Grid {
                Margin = new Thickness(10),
                Padding = new Thickness(5)
            };
            loadingContent.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50) });
            loadingContent.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            var loadingImage = new Image {
                Source = "loading",
                IsAnimationPlaying = true,
                HeightRequest = 40,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetColumn(loadingImage, 0);
            loadingContent.Children.Add(loadingImage);
            var loadingLabel = new Label {
                FontSize = 16,
                TextColor = Color.FromHex("#6766F6"),
                FontAttributes = FontAttributes.Bold,
                Padding = new Thickness(0),
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(loadingLabel, 1);
            loadingLabel.SetBinding(Label.TextProperty, "LoadingMessageText");
            loadingContent.Children.Add(loadingLabel);
            loadingFrame.Content = loadingContent;
            loadingStack.Children.Add(loadingFrame);
            loadingGrid.Children.Add(loadingStack);
            rootGrid.Children.Add(loadingGrid);

            // Session expired overlay
            var expiredDim = new Grid {
                BackgroundColor = Color.FromHex("#6D7278"),
                Opacity = 0.5
            };
            Grid.SetRow(expiredDim, 0);
            Grid.SetColumn(expiredDim, 0);
            Grid.SetRowSpan(expiredDim, 3);
            expiredDim.SetBinding(VisualElement.IsVisibleProperty, "SessionExpired");
            rootGrid.Children.Add(expiredDim);

            var expiredGrid = new Grid();
            Grid.SetRow(expiredGrid, 0);
            Grid.SetColumn(expiredGrid, 0);
            Grid.SetRowSpan(expiredGrid, 3);
            expiredGrid.SetBinding(VisualElement.IsVisibleProperty, "SessionExpired");
            var expiredStack = new StackLayout {
                Spacing = 0,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Opacity = 1
            };
            var expiredFrame = new Frame {
                HeightRequest = 100,
                CornerRadius = 15f,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(20),
                Padding = new Thickness(0),
                BackgroundColor = Color.White,
                BorderColor = Color.FromHex("#4D4DBE")
            };
            var expiredContent = new Grid {
                Margin = new Thickness(10),
                Padding = new Thickness(5)
            };
            expiredContent.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50) });
            expiredContent.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            var expiredImage = new Image {
                Source = "md_timer_purple",
                IsAnimationPlaying = false,
                HeightRequest = 40,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetColumn(expiredImage, 0);
            expiredContent.Children.Add(expiredImage);
            var expiredLabel = new Label {
                Text = "The session has expired. Logging out now...",
                FontSize = 16,
                TextColor = Color.FromHex("#6766F6"),
                FontAttributes = FontAttributes.Bold,
                Padding = new Thickness(0),
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(expiredLabel, 1);
            expiredContent.Children.Add(expiredLabel);
            expiredFrame.Content = expiredContent;
            expiredStack.Children.Add(expiredFrame);
            expiredGrid.Children.Add(expiredStack);
            rootGrid.Children.Add(expiredGrid);

            // Login prompt overlay
            var loginDim = new Grid {
                BackgroundColor = Color.FromHex("#6D7278"),
                Opacity = 0.5
            };
            Grid.SetRow(loginDim, 0);
            Grid.SetColumn(loginDim, 0);
            Grid.SetRowSpan(loginDim, 3);
            loginDim.SetBinding(VisualElement.IsVisibleProperty, "ShowLoginPrompt");
            rootGrid.Children.Add(loginDim);

            var loginGrid = new Grid { BackgroundColor = Color.Transparent };
            Grid.SetRow(loginGrid, 0);
            Grid.SetRowSpan(loginGrid, 3);
            Grid.SetColumn(loginGrid, 0);
            loginGrid.SetBinding(VisualElement.IsVisibleProperty, "ShowLoginPrompt");
            var loginFrame = new Frame {
                Padding = new Thickness(0),
                Margin = new Thickness(10, 20, 10, 20),
                CornerRadius = 15f,
                BackgroundColor = Color.White,
                BorderColor = Color.FromHex("#4D4DBE"),
                HasShadow = true,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            var loginContent = new Grid { Margin = new Thickness(0) };
            loginContent.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
            loginContent.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            loginContent.RowDefinitions.Add(new RowDefinition { Height = new GridLength(60) });

            var loginTitle = new Label {
                Text = "Reautenticate to Continue",
                Margin = new Thickness(10, 5, 0, 0),
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                FontSize = 18,
                FontAttributes = FontAttributes.Bold,
                TextColor = Color.FromHex("#6766F6"),
                LineBreakMode = LineBreakMode.TailTruncation
            };
            Grid.SetRow(loginTitle, 0);
            loginContent.Children.Add(loginTitle);

            var credentialsStack = new StackLayout { Margin = new Thickness(10, 0, 10, 0) };
            Grid.SetRow(credentialsStack, 1);

            var badgeStack = new StackLayout {
                Spacing = 0,
                Margin = new Thickness(0, -10, 0, 0),
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.Fill
            };
            Grid.SetRow(badgeStack, 3);
            Grid.SetColumn(badgeStack, 1);
            var badgeEntryStack = new StackLayout {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.Fill
            };
            var badgeEntry = new LightEntry {
                Placeholder = "Enter badge ID",
                FontSize = 15,
                TextColor = Color.Black,
                Margin = new Thickness(5, 0, 0, 4),
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Center,
                IsEnabled = false
            };
            badgeEntry.SetBinding(Entry.TextProperty, "BadgeNumber");
            badgeEntryStack.Children.Add(badgeEntry);
            badgeStack.Children.Add(badgeEntryStack);
            var badgeLine = new BoxView {
                HorizontalOptions = LayoutOptions.Fill,
                HeightRequest = 2,
                Margin = new Thickness(3, 0, 3, 0),
                Color = Color.FromHex("#E1E1E1")
            };
            badgeStack.Children.Add(badgeLine);
            credentialsStack.Children.Add(badgeStack);

            var passwordStack = new StackLayout {
                Spacing = 0,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.Fill
            };
            var passwordEntryStack = new StackLayout {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Fill
            };
            var passwordEntry = new LightEntry {
                FontSize = 15,
                IsPassword = true,
                Placeholder = "Enter Password",
                TextColor = Color.Black,
                Margin = new Thickness(5, 0, 0, 4),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center
            };
            passwordEntry.SetBinding(Entry.TextProperty, "Password");
            passwordEntryStack.Children.Add(passwordEntry);
            passwordStack.Children.Add(passwordEntryStack);
            var passwordLine = new BoxView {
                HorizontalOptions = LayoutOptions.Fill,
                HeightRequest = 2,
                Margin = new Thickness(3, 0, 3, 0),
                Color = Color.FromHex("#E1E1E1")
            };
            passwordStack.Children.Add(passwordLine);
            credentialsStack.Children.Add(passwordStack);
            loginContent.Children.Add(credentialsStack);

            var loginButtonsGrid = new Grid();
            Grid.SetRow(loginButtonsGrid, 2);
            loginButtonsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            loginButtonsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var logoutButton = new Button {
                Text = "Logout",
                HeightRequest = 40,
                WidthRequest = 120,
                HorizontalOptions = LayoutOptions.Center,
                Padding = new Thickness(0, 0, 3, 0),
                FontSize = 18,
                TextColor = Color.White,
                BackgroundColor = Color.FromHex("#E53935"),
                Margin = new Thickness(10),
                BorderWidth = 1,
                CornerRadius = 6
            };
            Grid.SetColumn(logoutButton, 0);
            logoutButton.SetBinding(Button.CommandProperty, "OnLogoutCommand");
            loginButtonsGrid.Children.Add(logoutButton);

            var loginButton = new Button {
                Text = "Login",
                HeightRequest = 40,
                WidthRequest = 120,
                HorizontalOptions = LayoutOptions.Center,
                Padding = new Thickness(0, 0, 3, 0),
                FontSize = 18,
                TextColor = Color.White,
                BackgroundColor = Color.FromHex("#6766F6"),
                Margin = new Thickness(10),
                BorderWidth = 1,
                CornerRadius = 6
            };
            Grid.SetColumn(loginButton, 1);
            loginButton.SetBinding(Button.CommandProperty, "OnLoginCommand");
            loginButtonsGrid.Children.Add(loginButton);

            loginContent.Children.Add(loginButtonsGrid);
            loginFrame.Content = loginContent;
            loginGrid.Children.Add(loginFrame);
            rootGrid.Children.Add(loginGrid);

            var absoluteLayout = new AbsoluteLayout();
            absoluteLayout.Children.Add(rootGrid);

            // Session timeout banner
            var timeoutFrame = new Frame {
                Margin = new Thickness(0),
                Padding = new Thickness(8, 12, 8, 12),
                CornerRadius = 5f,
                BackgroundColor = Color.FromHex("#E53935"),
                HasShadow = true,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            AbsoluteLayout.SetLayoutBounds(timeoutFrame, new Rectangle(0.5, 0, 300, 100));
            AbsoluteLayout.SetLayoutFlags(timeoutFrame, AbsoluteLayoutFlags.PositionProportional);
            timeoutFrame.SetBinding(VisualElement.IsVisibleProperty, "ShowSessionTimeout");

            var timeoutLabel = new Label {
                TextColor = Color.White,
                FontSize = 12
            };
            var timeoutText = new FormattedString();
            timeoutText.Spans.Add(new Span { Text = "Session expires in " });
            var minutesSpan = new Span();
            minutesSpan.SetBinding(Span.TextProperty, "MinutesRemainingInSession");
            timeoutText.Spans.Add(minutesSpan);
            timeoutText.Spans.Add(new Span { Text = " " });
            var minutesWordingSpan = new Span();
            minutesWordingSpan.SetBinding(Span.TextProperty, "MinutesRemainingWording");
            timeoutText.Spans.Add(minutesWordingSpan);
            timeoutText.Spans.Add(new Span { Text = ". " });
            timeoutText.Spans.Add(new Span { Text = "Tap to reauthenticate.", TextDecorations = TextDecorations.Underline });
            timeoutLabel.FormattedText = timeoutText;
            var reauthenticateTap = new TapGestureRecognizer();
            reauthenticateTap.SetBinding(TapGestureRecognizer.CommandProperty, "OnReauthenticateCommand");
            timeoutLabel.GestureRecognizers.Add(reauthenticateTap);
            timeoutFrame.Content = timeoutLabel;
            absoluteLayout.Children.Add(timeoutFrame);

            Content = absoluteLayout;
        }
    }
}
