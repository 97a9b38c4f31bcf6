/*
 * Builds the hand-replayer popup's layout in code. An 80% left panel holds date, game-type and
 * won/lost/all filters, a search button and a hand list, and a transparent right strip closes the
 * popup when tapped. Most controls bind to properties such as EnableVisualizerFilters on the
 * binding context.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using XamForms.Controls;
using RalriBex.UtilityClasses;
using RalriBex.Views.ActionButton;
using RalriBex.Views.Menu;
using RoundedBox = RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView;

namespace RalriBex.Views.CocossharpGameTable.POPUPPAGES
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectHandForVisualizer : PopupPage
    {
        private Label lblFromDate;
        private Label lblToDate;
        private Label lblGameType;
        private SubmitImage btnSearch;
        private ListView HandDetailList;
        private GameTypeList ObjGameTypeList;
        private Calendar CalendarCtrl;
        private ActivityIndicator ActPageLoder;

        /// <summary>
        /// The calendar and game-type list start hidden and share grid cells with the filters, so
        /// when visible they overlay them.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new ResourceDictionary();
            resources.Add("HHFaceCards", new HandVisualizerWinCards());
            resources.Add("HHFaceCardsVisibility", new HandVisualizerWinCardsVisibility());
            resources.Add("BigNumberToKMBConverter", new BigNumberToKMBConverter());
            Resources = resources;
            HasKeyboardOffset = false;

            Animation = new ScaleAnimation
            {
                PositionIn = MoveAnimationOptions.Left,
                PositionOut = MoveAnimationOptions.Left,
                ScaleIn = 1,
                ScaleOut = 1,
                DurationIn = 200,
                DurationOut = 200,
                EasingIn = Easing.CubicIn,
                EasingOut = Easing.SinIn,
                HasBackgroundAnimation = true
            };

            var mainLayout = new RelativeLayout();

            var rootGrid = new Grid { RowSpacing = 0, ColumnSpacing = 0 };
            rootGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(80, GridUnitType.Star) });
            rootGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20, GridUnitType.Star) });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(100, GridUnitType.Star) });

            var closeArea = new BoxView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.Transparent,
                CornerRadius = new CornerRadius(0)
            };
            var closeTap = new TapGestureRecognizer();
            closeTap.Tapped += OnBtnClosePopup;
            closeArea.GestureRecognizers.Add(closeTap);
            rootGrid.Children.Add(closeArea, 1, 0);

            var panelBackground = new RoundedBox
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.FromHex("#1D1D1D"),
                CornerRadius = 0,
                BorderColor = Color.Transparent,
                BorderThickness = 0
            };
            rootGrid.Children.Add(panelBackground, 0, 0);

            var panelGrid = new Grid { RowSpacing = 0, ColumnSpacing = 0 };
            panelGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(6, GridUnitType.Star) });
            panelGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(94, GridUnitType.Star) });
            panelGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(100, GridUnitType.Star) });

            var headerBackground = new RoundedBox
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.FromHex("#111111"),
                CornerRadius = 0,
                BorderColor = Color.Transparent,
                BorderThickness = 0
            };
            panelGrid.Children.Add(headerBackground, 0, 0);

            var title = new Label
            {
                Text = "HAND REPLAYER",
                TextColor = Color.White,
                FontSize = 19,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            panelGrid.Children.Add(title, 0, 0);

            var contentGrid = new Grid { RowSpacing = 0, ColumnSpacing = 0 };
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(24, GridUnitType.Star) });
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(23, GridUnitType.Star) });
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(23, GridUnitType.Star) });
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(24, GridUnitType.Star) });
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(6, GridUnitType.Star) });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(6, GridUnitType.Star) });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(6, GridUnitType.Star) });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(8, GridUnitType.Star) });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(5, GridUnitType.Star) });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(69, GridUnitType.Star) });

            var fromDateBackground = new Image
            {
                Source = "VisualizerDateBg.png",
                HeightRequest = 33,
                WidthRequest = 127,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Margin = new Thickness(3, 0, -3, 0)
            };
            contentGrid.Children.Add(fromDateBackground, 1, 0);
            Grid.SetColumnSpan(fromDateBackground, 2);

            lblFromDate = new Label
            {
                StyleId = "lblFromDate",
                TextColor = Color.White,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(15, 0, 0, 0)
            };
            lblFromDate.SetBinding(Label.TextProperty, "V_StartDate");
            contentGrid.Children.Add(lblFromDate, 1, 0);
            Grid.SetColumnSpan(lblFromDate, 2);

            var toLabel = new Label
            {
                Text = "To",
                TextColor = Color.White,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            contentGrid.Children.Add(toLabel, 0, 0);
            Grid.SetColumnSpan(toLabel, 6);

            var toDateBackground = new Image
            {
                Source = "VisualizerDateBg.png",
                HeightRequest = 33,
                WidthRequest = 127,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Margin = new Thickness(-3, 0, 3, 0)
            };
            contentGrid.Children.Add(toDateBackground, 3, 0);
            Grid.SetColumnSpan(toDateBackground, 2);

            lblToDate = new Label
            {
                StyleId = "lblToDate",
                TextColor = Color.White,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(-3, 0, 3, 0)
            };
            lblToDate.SetBinding(Label.TextProperty, "V_EndDate");
            contentGrid.Children.Add(lblToDate, 3, 0);
            Grid.SetColumnSpan(lblToDate, 2);

            var fromDateTapArea = new BoxView
            {
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            fromDateTapArea.SetBinding(VisualElement.IsEnabledProperty, "EnableVisualizerFilters");
            var fromDateTap = new TapGestureRecognizer();
            fromDateTap.Tapped += OnShowCalendar;
            fromDateTapArea.GestureRecognizers.Add(fromDateTap);
            contentGrid.Children.Add(fromDateTapArea, 0, 0);
            Grid.SetColumnSpan(fromDateTapArea, 3);

            var toDateTapArea = new BoxView
            {
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            toDateTapArea.SetBinding(VisualElement.IsEnabledProperty, "EnableVisualizerFilters");
            var toDateTap = new TapGestureRecognizer();
            toDateTap.Tapped += OnShowCalendarForEndDate;
            toDateTapArea.GestureRecognizers.Add(toDateTap);
            contentGrid.Children.Add(toDateTapArea, 3, 0);
            Grid.SetColumnSpan(toDateTapArea, 3);

            var gameTypeBackground = new Image
            {
                Source = "VisualizerCmbBg.png",
                WidthRequest = 420,
                HeightRequest = 50,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            gameTypeBackground.SetBinding(VisualElement.IsEnabledProperty, "EnableVisualizerFilters");
            var gameTypeBackgroundTap = new TapGestureRecognizer();
            gameTypeBackgroundTap.Tapped += OnShowGameTypeList;
            gameTypeBackground.GestureRecognizers.Add(gameTypeBackgroundTap);
            contentGrid.Children.Add(gameTypeBackground, 1, 1);
            Grid.SetColumnSpan(gameTypeBackground, 4);

            lblGameType = new Label
            {
                StyleId = "lblGameType",
                TextColor = Color.White,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            lblGameType.SetBinding(Label.TextProperty, "SelectedGameName");
            lblGameType.SetBinding(VisualElement.IsEnabledProperty, "EnableVisualizerFilters");
            var gameTypeLabelTap = new TapGestureRecognizer();
            gameTypeLabelTap.Tapped += OnShowGameTypeList;
            lblGameType.GestureRecognizers.Add(gameTypeLabelTap);
            contentGrid.Children.Add(lblGameType, 1, 1);
            Grid.SetColumnSpan(lblGameType, 4);

            var handFilterGrid = new Grid
            {
                Padding = new Thickness(0),
                RowSpacing = 0,
                ColumnSpacing = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(0, 2, 0, -2)
            };
            handFilterGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(33.33, GridUnitType.Star) });
            handFilterGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(33.33, GridUnitType.Star) });
            handFilterGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(33.33, GridUnitType.Star) });
            handFilterGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(100, GridUnitType.Star) });

            var wonHandsImage = new Image
            {
                Aspect = Aspect.Fill,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            wonHandsImage.SetBinding(Image.SourceProperty, "MyWonHandImageSource");
            wonHandsImage.SetBinding(VisualElement.IsEnabledProperty, "EnableVisualizerFilters");
            var wonHandsTap = new TapGestureRecognizer();
            wonHandsTap.Tapped += OnWonHandsTap;
            wonHandsImage.GestureRecognizers.Add(wonHandsTap);
            handFilterGrid.Children.Add(wonHandsImage, 0, 0);

            var lostHandsImage = new Image
            {
                Aspect = Aspect.Fill,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            lostHandsImage.SetBinding(Image.SourceProperty, "MyLostHandImageSource");
            lostHandsImage.SetBinding(VisualElement.IsEnabledProperty, "EnableVisualizerFilters");
            var lostHandsTap = new TapGestureRecognizer();
            lostHandsTap.Tapped += OnLostHandsTap;
            lostHandsImage.GestureRecognizers.Add(lostHandsTap);
            handFilterGrid.Children.Add(lostHandsImage, 1, 0);

            var allHandsImage = new Image
            {
                Aspect = Aspect.Fill,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            allHandsImage.SetBinding(Image.SourceProperty, "AllHandsImageSource");
            allHandsImage.SetBinding(VisualElement.IsEnabledProperty, "EnableVisualizerFilters");
            var allHandsTap = new TapGestureRecognizer();
            allHandsTap.Tapped += OnAllHandsTap;
            allHandsImage.GestureRecognizers.Add(allHandsTap);
            handFilterGrid.Children.Add(allHandsImage, 2, 0);

            contentGrid.Children.Add(handFilterGrid, 1, 2);
            Grid.SetColumnSpan(handFilterGrid, 4);

            btnSearch = new SubmitImage
            {
                StyleId = "btnSearch",
                WidthRequest = 420,
                HeightRequest = 50,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            btnSearch.SetValue(SubmitImage.RegularSourceProperty, ImageSource.FromFile("VisualizerBtnSearch.png"));
            btnSearch.SetValue(SubmitImage.RegularScaleProperty, 1d);
            btnSearch.SetValue(SubmitImage.PressedScaleProperty, 0.9);
            btnSearch.Completed += OnSearch_TouchCompleted;
            btnSearch.SetBinding(VisualElement.IsEnabledProperty, "EnableVisualizerFilters");
            contentGrid.Children.Add(btnSearch, 1, 3);
            Grid.SetColumnSpan(btnSearch, 4);

            var listHeaderBar = new BoxView
            {
                BackgroundColor = Color.Black,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            contentGrid.Children.Add(listHeaderBar, 1, 4);
            Grid.SetColumnSpan(listHeaderBar, 4);

            var handHeader = new Label
            {
                TextColor = Color.White,
                Text = "Hand",
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center,
                LineBreakMode = LineBreakMode.NoWrap,
                Margin = new Thickness(4, 0, 0, 0)
            };
            contentGrid.Children.Add(handHeader, 1, 4);

            var winnersHeader = new Label
            {
                TextColor = Color.White,
                Text = "Winner(s)",
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center,
                LineBreakMode = LineBreakMode.NoWrap
            };
            contentGrid.Children.Add(winnersHeader, 2, 4);

            var potHeader = new Label
            {
                TextColor = Color.White,
                Text = "Pot",
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                LineBreakMode = LineBreakMode.NoWrap
            };
            contentGrid.Children.Add(potHeader, 3, 4);

            var cardsHeader = new Label
            {
                TextColor = Color.White,
                Text = "Cards",
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(-2, 0, 2, 0),
                LineBreakMode = LineBreakMode.NoWrap
            };
            contentGrid.Children.Add(cardsHeader, 4, 4);

            HandDetailList = new ListView
            {
                StyleId = "HandDetailList",
                BackgroundColor = Color.FromHex("#292D33"),
                Margin = new Thickness(0, 0, 0, 10),
                VerticalOptions = LayoutOptions.Fill,
                HorizontalOptions = LayoutOptions.Start,
                HasUnevenRows = true,
                SeparatorVisibility = SeparatorVisibility.None
            };
            HandDetailList.ItemTapped += Handle_ItemTapped;
            var handDetailTemplate = new HandDetailTemplate();
            handDetailTemplate.root = this;
            HandDetailList.ItemTemplate = new DataTemplate(handDetailTemplate.LoadDataTemplate);
            contentGrid.Children.Add(HandDetailList, 1, 5);
            Grid.SetColumnSpan(HandDetailList, 4);

            ObjGameTypeList = new GameTypeList
            {
                StyleId = "ObjGameTypeList",
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand,
                IsVisible = false
            };
            ObjGameTypeList.OnSelectGameType += ObjGameTypeList_OnSelectGameType;
            contentGrid.Children.Add(ObjGameTypeList, 1, 2);
            Grid.SetRowSpan(ObjGameTypeList, 4);
            Grid.SetColumnSpan(ObjGameTypeList, 4);

            var calendarColor = Color.FromHex("#212029");
            var calendarAccentColor = Color.FromHex("#10528F");
            var calendarDimmedColor = Color.FromHex("#636563");
            CalendarCtrl = new Calendar
            {
                StyleId = "CalendarCtrl",
                IsVisible = false,
                BackgroundColor = calendarColor,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            CalendarCtrl.SetValue(Calendar.DatesBackgroundColorProperty, calendarColor);
            CalendarCtrl.SetValue(Calendar.DatesTextColorProperty, Color.White);
            CalendarCtrl.SetValue(Calendar.DatesFontSizeProperty, 10d);
            CalendarCtrl.SetValue(Calendar.BorderWidthProperty, 0);
            CalendarCtrl.SetValue(Calendar.BorderColorProperty, calendarColor);
            CalendarCtrl.SetValue(Calendar.WeekdaysTextColorProperty, Color.White);
            CalendarCtrl.SetValue(Calendar.WeekdaysBackgroundColorProperty, calendarColor);
            CalendarCtrl.SetValue(Calendar.WeekdaysFontSizeProperty, 12d);
            CalendarCtrl.SetValue(Xamarin.Forms.Layout.PaddingProperty, new Thickness(0));
            CalendarCtrl.SetValue(Calendar.DatesBackgroundColorOutsideMonthProperty, calendarColor);
            CalendarCtrl.SetValue(Calendar.TitleLabelTextColorProperty, Color.White);
            CalendarCtrl.SetValue(Calendar.TitleLabelFontSizeProperty, 14d);
            CalendarCtrl.SetValue(Calendar.SelectedFontSizeProperty, 14d);
            CalendarCtrl.SetValue(Calendar.SelectedBorderWidthProperty, 2);
            CalendarCtrl.SetValue(Calendar.SelectedBorderColorProperty, calendarAccentColor);
            CalendarCtrl.SetValue(Calendar.SelectedTextColorProperty, Color.FromHex("#CEBE63"));
            CalendarCtrl.SetValue(Calendar.TitleLeftArrowTextColorProperty, calendarAccentColor);
            CalendarCtrl.SetValue(Calendar.TitleRightArrowTextColorProperty, calendarAccentColor);
            CalendarCtrl.SetValue(Calendar.DisableDatesLimitToMaxMinRangeProperty, true);
            CalendarCtrl.SetValue(Calendar.DisabledBackgroundColorProperty, Color.Transparent);
            CalendarCtrl.SetValue(Calendar.DisabledBorderWidthProperty, 0);
            CalendarCtrl.SetValue(Calendar.DisabledBorderColorProperty, Color.Transparent);
            CalendarCtrl.SetValue(Calendar.DisabledFontSizeProperty, 10d);
            CalendarCtrl.SetValue(Calendar.DisabledTextColorProperty, calendarDimmedColor);
            CalendarCtrl.SetValue(Calendar.DatesTextColorOutsideMonthProperty, calendarDimmedColor);
            CalendarCtrl.DateClicked += CalendarCtrl_DateClicked;
            contentGrid.Children.Add(CalendarCtrl, 1, 1);
            Grid.SetRowSpan(CalendarCtrl, 5);
            Grid.SetColumnSpan(CalendarCtrl, 4);

            ActPageLoder = new ActivityIndicator
            {
                StyleId = "ActPageLoder",
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Color = Color.White
            };
            ActPageLoder.SetBinding(ActivityIndicator.IsRunningProperty, "IsShowLoader");
            ActPageLoder.SetBinding(VisualElement.IsVisibleProperty, "IsShowLoader");
            contentGrid.Children.Add(ActPageLoder, 0, 5);
            Grid.SetColumnSpan(ActPageLoder, 6);

            panelGrid.Children.Add(contentGrid, 0, 1);
            rootGrid.Children.Add(panelGrid, 0, 0);

            mainLayout.Children.Add(rootGrid,
                widthConstraint: Constraint.RelativeToParent(parent => parent.Width),
                heightConstraint: Constraint.RelativeToParent(parent => parent.Height));

            Content = mainLayout;
        }
    }
}
