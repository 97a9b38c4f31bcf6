/*
 * Builds the hand-history popup's view tree in code: a dimmed slide-in panel whose right fifth
 * closes it on tap, plus switchable last-hand and history lists.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using RalriBex.Models.Helper;
using RalriBex.UtilityClasses;
using RalriBex.Views.ActionButton;
using RalriBex.Views.CommanPages;
using RoundedBox = RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView;

namespace RalriBex.Views.CocossharpGameTable.POPUPPAGES
{
    public partial class PlayerHandHistory : Rg.Plugins.Popup.Pages.PopupPage, IDisposable
    {
        /// <summary>
        /// Resources is filled first because the label bindings below fetch their converters from
        /// it by key.
        /// </summary>
        private void InitializeComponent()
        {
            Resources = new ResourceDictionary
            {
                { "cardConverter", new CardConverter() },
                { "intToBool", new IntToBoolConverter() },
                { "ShowdownUser", new ShowdownView() },
                { "HHGameStatus", new HandHistoryGameStatus() },
                { "HHFaceCards", new HandHistoryFaceCards() },
                { "HHPlayerPosition", new HandHistoryPlayerPosition() },
                { "HHPlayerAction", new HandHistoryPlayerAction() },
                { "HHHidePreflop", new HandHistoryHidePreflop() },
                { "HHStartDate", new HandHistoryStartDate() },
                { "HHHandStrength", new HandHistoryHandStrength() },
                { "HHWinnerTextColor", new HandHistoryWinnerText() },
                { "BigNumberToKMBConverter", new BigNumberToKMBConverter() }
            };

            HasKeyboardOffset = false;
            CloseWhenBackgroundIsClicked = false;
            BackgroundColor = Color.FromRgba(7, 8, 10, 153);

            Animation = new ScaleAnimation
            {
                PositionIn = MoveAnimationOptions.Left,
                PositionOut = MoveAnimationOptions.Left,
                ScaleIn = 1d,
                ScaleOut = 1d,
                DurationIn = 200,
                DurationOut = 200,
                EasingIn = Easing.CubicIn,
                EasingOut = Easing.SinIn,
                HasBackgroundAnimation = true
            };

            var mainLayout = new RelativeLayout();

            var popupGrid = new Grid
            {
                RowSpacing = 0d,
                ColumnSpacing = 0d
            };
            RelativeLayout.SetHeightConstraint(popupGrid, Constraint.RelativeToParent(parent => parent.Height));
            RelativeLayout.SetWidthConstraint(popupGrid, Constraint.RelativeToParent(parent => parent.Width));
            popupGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(80, GridUnitType.Star) });
            popupGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20, GridUnitType.Star) });
            popupGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(100, GridUnitType.Star) });

            var closeArea = new RoundedBox
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.Transparent,
                CornerRadius = 0d,
                BorderColor = Color.Transparent,
                BorderThickness = 0
            };
            Grid.SetRow(closeArea, 0);
            Grid.SetColumn(closeArea, 1);
            var closeTap = new TapGestureRecognizer();
            closeTap.Tapped += OnBtnClosePopup;
            closeArea.GestureRecognizers.Add(closeTap);
            popupGrid.Children.Add(closeArea);

            var panelBackground = new RoundedBox
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.FromRgb(41, 45, 51),
                CornerRadius = 0d,
                BorderColor = Color.Transparent,
                BorderThickness = 0
            };
            Grid.SetRow(panelBackground, 0);
            Grid.SetColumn(panelBackground, 0);
            popupGrid.Children.Add(panelBackground);

            var contentGrid = new Grid
            {
                RowSpacing = 0d,
                ColumnSpacing = 0d
            };
            Grid.SetRow(contentGrid, 0);
            Grid.SetColumn(contentGrid, 0);
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(7, GridUnitType.Star) });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(80, GridUnitType.Star) });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(13, GridUnitType.Star) });
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) });
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(90, GridUnitType.Star) });
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) });

            var headerBackground = new RoundedBox
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.FromRgb(33, 32, 41),
                CornerRadius = 0d,
                BorderColor = Color.Transparent,
                BorderThickness = 0
            };
            Grid.SetRow(headerBackground, 0);
            Grid.SetColumn(headerBackground, 0);
            Grid.SetColumnSpan(headerBackground, 3);
            contentGrid.Children.Add(headerBackground);

            var headerLabel = new Label
            {
                Text = "Hand Details",
                TextColor = Color.White,
                FontSize = 19d,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.Center,
                Margin = new Thickness(0d, 10d, 0d, 0d)
            };
            Grid.SetRow(headerLabel, 0);
            Grid.SetColumn(headerLabel, 0);
            Grid.SetColumnSpan(headerLabel, 3);
            contentGrid.Children.Add(headerLabel);

            OnClickHandHistoryImage = new SubmitImage
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                WidthRequest = 164d,
                HeightRequest = 40d
            };
            OnClickHandHistoryImage.StyleId = "OnClickHandHistoryImage";
            Grid.SetRow(OnClickHandHistoryImage, 2);
            Grid.SetColumn(OnClickHandHistoryImage, 1);
            OnClickHandHistoryImage.SetValue(SubmitImage.RegularSourceProperty, ImageSource.FromFile("BtnBlank"));
            OnClickHandHistoryImage.SetValue(SubmitImage.LabelTextProperty, "Hand History");
            OnClickHandHistoryImage.SetValue(SubmitImage.RegularScaleProperty, 1d);
            OnClickHandHistoryImage.SetValue(SubmitImage.PressedScaleProperty, 0.9);
            OnClickHandHistoryImage.Completed += OnClickHandHistory;
            contentGrid.Children.Add(OnClickHandHistoryImage);

            OnClickReturnImage = new SubmitImage
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                WidthRequest = 164d,
                HeightRequest = 40d
            };
            OnClickReturnImage.StyleId = "OnClickReturnImage";
            Grid.SetRow(OnClickReturnImage, 2);
            Grid.SetColumn(OnClickReturnImage, 1);
            OnClickReturnImage.SetValue(SubmitImage.RegularSourceProperty, ImageSource.FromFile("BtnBlank"));
            OnClickReturnImage.SetValue(SubmitImage.LabelTextProperty, "Last Hand");
            OnClickReturnImage.SetValue(SubmitImage.RegularScaleProperty, 1d);
            OnClickReturnImage.SetValue(SubmitImage.PressedScaleProperty, 0.9);
            OnClickReturnImage.Completed += OnClickReturn;
            OnClickReturnImage.IsVisible = false;
            contentGrid.Children.Add(OnClickReturnImage);

            LastHandDetails = new Grid
            {
                Padding = new Thickness(0d),
                BackgroundColor = Color.Transparent,
                RowSpacing = 0d,
                ColumnSpacing = 0d,
                IsVisible = true,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            LastHandDetails.StyleId = "LastHandDetails";
            Grid.SetRow(LastHandDetails, 1);
            Grid.SetColumn(LastHandDetails, 0);
            Grid.SetColumnSpan(LastHandDetails, 3);
            RelativeLayout.SetWidthConstraint(LastHandDetails, Constraint.RelativeToParent(parent => parent.Width));
            RelativeLayout.SetHeightConstraint(LastHandDetails, Constraint.RelativeToParent(parent => parent.Height));
            LastHandDetails.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(40, GridUnitType.Star) });
            LastHandDetails.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(60, GridUnitType.Star) });
            LastHandDetails.RowDefinitions.Add(new RowDefinition { Height = new GridLength(10, GridUnitType.Star) });
            LastHandDetails.RowDefinitions.Add(new RowDefinition { Height = new GridLength(90, GridUnitType.Star) });

            var detailsHeaderBackground = new BoxView
            {
                BackgroundColor = Color.FromRgb(38, 38, 50)
            };
            Grid.SetRow(detailsHeaderBackground, 0);
            Grid.SetColumn(detailsHeaderBackground, 0);
            Grid.SetColumnSpan(detailsHeaderBackground, 2);
            LastHandDetails.Children.Add(detailsHeaderBackground);

            lblHandStartTime = new Label
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                TextColor = Color.White,
                FontSize = 12d,
                Margin = new Thickness(5d, 7d, 0d, 0d)
            };
            lblHandStartTime.StyleId = "lblHandStartTime";
            Grid.SetRow(lblHandStartTime, 0);
            Grid.SetColumn(lblHandStartTime, 0);
            lblHandStartTime.SetBinding(Label.TextProperty, new Binding("HHCurentHandStartDate", converter: (IValueConverter)Resources["HHStartDate"]));
            LastHandDetails.Children.Add(lblHandStartTime);

            lblHandNumber = new Label
            {
                VerticalOptions = LayoutOptions.EndAndExpand,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                TextColor = Color.White,
                FontSize = 12d,
                Margin = new Thickness(5d, 0d, 0d, 7d)
            };
            lblHandNumber.StyleId = "lblHandNumber";
            Grid.SetRow(lblHandNumber, 0);
            Grid.SetColumn(lblHandNumber, 0);
            lblHandNumber.SetBinding(Label.TextProperty, new Binding("HHCurentHandNo", stringFormat: "Hand Id : {0}"));
            LastHandDetails.Children.Add(lblHandNumber);

            lblHandBlinds = new Label
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                TextColor = Color.White,
                FontSize = 12d,
                Margin = new Thickness(0d, 7d, 0d, 0d)
            };
            lblHandBlinds.StyleId = "lblHandBlinds";
            Grid.SetRow(lblHandBlinds, 0);
            Grid.SetColumn(lblHandBlinds, 1);
            lblHandBlinds.SetBinding(Label.TextProperty, new Binding("HHCurentHandBlinds", converter: (IValueConverter)Resources["BigNumberToKMBConverter"], stringFormat: "Blinds:{0}"));
            LastHandDetails.Children.Add(lblHandBlinds);

            lblTourId = new Label
            {
                VerticalOptions = LayoutOptions.EndAndExpand,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                TextColor = Color.White,
                FontSize = 12d,
                Margin = new Thickness(0d, 0d, 0d, 7d)
            };
            lblTourId.StyleId = "lblTourId";
            Grid.SetRow(lblTourId, 0);
            Grid.SetColumn(lblTourId, 1);
            lblTourId.SetBinding(Label.TextProperty, new Binding("HHTourId", stringFormat: "Tour ID:{0}"));
            LastHandDetails.Children.Add(lblTourId);

            LastHandDetailsListView = new ListView
            {
                HasUnevenRows = true,
                BackgroundColor = Color.FromRgb(31, 31, 41),
                SeparatorVisibility = SeparatorVisibility.None,
                ItemTemplate = new DataTemplate(LoadLastHandDetailsTemplate)
            };
            LastHandDetailsListView.StyleId = "LastHandDetailsListView";
            Grid.SetRow(LastHandDetailsListView, 1);
            Grid.SetColumn(LastHandDetailsListView, 0);
            Grid.SetColumnSpan(LastHandDetailsListView, 2);
            LastHandDetails.Children.Add(LastHandDetailsListView);
            contentGrid.Children.Add(LastHandDetails);

            HandHistoryListGrid = new Grid
            {
                BackgroundColor = Color.Transparent,
                IsVisible = false,
                ColumnSpacing = 0d,
                RowSpacing = 0d,
                Padding = new Thickness(0d)
            };
            HandHistoryListGrid.StyleId = "HandHistoryListGrid";
            Grid.SetRow(HandHistoryListGrid, 1);
            Grid.SetColumn(HandHistoryListGrid, 0);
            Grid.SetColumnSpan(HandHistoryListGrid, 3);
            RelativeLayout.SetWidthConstraint(HandHistoryListGrid, Constraint.RelativeToParent(parent => parent.Width));
            RelativeLayout.SetHeightConstraint(HandHistoryListGrid, Constraint.RelativeToParent(parent => parent.Height));

            HandHistoryListview = new ListView(ListViewCachingStrategy.RecycleElement)
            {
                BackgroundColor = Color.Transparent,
                SeparatorVisibility = SeparatorVisibility.None,
                HasUnevenRows = true,
                Margin = new Thickness(0d, 0d, 0d, 10d),
                ItemTemplate = new DataTemplate(LoadHandHistoryTemplate)
            };
            HandHistoryListview.StyleId = "HandHistoryListview";
            HandHistoryListview.ItemTapped += HandHistoryListview_ItemTapped;
            HandHistoryListGrid.Children.Add(HandHistoryListview);
            contentGrid.Children.Add(HandHistoryListGrid);

            lblNoHandsPlayed = new Label
            {
                Text = "No Hands Played",
                TextColor = Color.White,
                FontSize = 18d,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                IsVisible = false
            };
            lblNoHandsPlayed.StyleId = "lblNoHandsPlayed";
            Grid.SetRow(lblNoHandsPlayed, 1);
            Grid.SetColumn(lblNoHandsPlayed, 0);
            Grid.SetColumnSpan(lblNoHandsPlayed, 3);
            contentGrid.Children.Add(lblNoHandsPlayed);

            PageLoader = new LoadingPage
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                IsVisible = false
            };
            PageLoader.StyleId = "PageLoader";
            Grid.SetRow(PageLoader, 1);
            Grid.SetRowSpan(PageLoader, 2);
            Grid.SetColumn(PageLoader, 0);
            Grid.SetColumnSpan(PageLoader, 3);
            contentGrid.Children.Add(PageLoader);

            popupGrid.Children.Add(contentGrid);
            ((System.Collections.Generic.ICollection<View>)mainLayout.Children).Add(popupGrid);
            Content = mainLayout;
        }
    }
}
