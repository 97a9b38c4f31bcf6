/*
 * Builds the chat settings popup in code: a header, a scrollable grid of colour, font-size and
 * emoticon settings with pop-out pickers, and a footer with back and save buttons, all wired to
 * handlers of this partial class.
 */
using RalriBex.LanguageHelpers;
using RalriBex.UtilityClasses;
using RalriBex.Views.ActionButton;
using RalriBex.Views.Menu;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace RalriBex.Views.Profile
{
    public partial class ChatSettingPopup : PopupPage
    {
        private void InitializeComponent()
        {
            var scaleAnimation = new ScaleAnimation
            {
                PositionIn = MoveAnimationOptions.Center,
                PositionOut = MoveAnimationOptions.Center,
                ScaleIn = 1d,
                ScaleOut = 1d,
                DurationIn = 200,
                DurationOut = 200,
                EasingIn = Easing.SinOut,
                EasingOut = Easing.SinIn,
                HasBackgroundAnimation = true
            };

            var backgroundImage = new Image();
            var headerImage = new Image();
            var chatHeaderLabel = new Label();
            var closePopupImage = new Image();
            var closePopupTap = new TapGestureRecognizer();
            var hideSlidesTap = new TapGestureRecognizer();
            var resetImage = new Image();
            var resetTap = new TapGestureRecognizer();
            var dealerChatLabel = new Label();
            var dealerChatPicker = new global::RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView();
            var dealerChatPickerTap = new TapGestureRecognizer();
            var dealerMoreImage = new Image();
            var dealerMoreTap = new TapGestureRecognizer();
            var playerChatLabel = new Label();
            var playerChatPicker = new global::RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView();
            var playerChatPickerTap = new TapGestureRecognizer();
            var playerMoreImage = new Image();
            var playerMoreTap = new TapGestureRecognizer();
            var winTextLabel = new Label();
            var winningTextPicker = new global::RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView();
            var winningTextPickerTap = new TapGestureRecognizer();
            var winningMoreImage = new Image();
            var winningMoreTap = new TapGestureRecognizer();
            var fontSizeLabel = new Label();
            var fontSizePicker = new global::RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView();
            var fontSizePickerTap = new TapGestureRecognizer();
            var fontSizeValueLabel = new Label();
            var fontSizeValueTap = new TapGestureRecognizer();
            var fontSizeMoreImage = new Image();
            var fontSizeMoreTap = new TapGestureRecognizer();
            var uncheckImage = new Image();
            var uncheckTap = new TapGestureRecognizer();
            var checkImage = new Image();
            var checkTap = new TapGestureRecognizer();
            var disableEmoLabel = new Label();
            var disableEmoTap = new TapGestureRecognizer();
            var dealerColorPicker = new DealerColorPicker();
            var playerColorPicker = new PlayerColorPicker();
            var winningTextColorPicker = new WinningTextColorPicker();
            var fontSizeSlide = new FontSizeSlide();
            var settingsGrid = new Grid();
            var settingsScrollView = new ScrollView();
            var footerImage = new Image();
            var backButton = new SubmitImage();
            var saveButton = new SubmitImage();
            var popupGrid = new Grid();
            var mainGrid = new Grid();
            var rootLayout = new RelativeLayout();

            INameScope nameScope = NameScope.GetNameScope(this);
            if (nameScope == null)
            {
                nameScope = new NameScope();
            }
            NameScope.SetNameScope(this, nameScope);
            RegisterName(nameScope, "lblchatheader", chatHeaderLabel);
            RegisterName(nameScope, "ImgClosePopup", closePopupImage);
            RegisterName(nameScope, "lblDealerchat", dealerChatLabel);
            RegisterName(nameScope, "DealerChatPicker", dealerChatPicker);
            RegisterName(nameScope, "lblPlayerchat", playerChatLabel);
            RegisterName(nameScope, "PlayerChatPicker", playerChatPicker);
            RegisterName(nameScope, "lblWinText", winTextLabel);
            RegisterName(nameScope, "WinningTextPicker", winningTextPicker);
            RegisterName(nameScope, "lblfontsize", fontSizeLabel);
            RegisterName(nameScope, "FontSizePicker", fontSizePicker);
            RegisterName(nameScope, "Uncheck", uncheckImage);
            RegisterName(nameScope, "Check", checkImage);
            RegisterName(nameScope, "lblDisableEmo", disableEmoLabel);
            RegisterName(nameScope, "ColorPickerSlide1", dealerColorPicker);
            RegisterName(nameScope, "ColorPickerSlide2", playerColorPicker);
            RegisterName(nameScope, "ColorPickerSlide3", winningTextColorPicker);
            RegisterName(nameScope, "FontSizeSLide", fontSizeSlide);
            RegisterName(nameScope, "ImgFooterBG", footerImage);
            RegisterName(nameScope, "LblBack", backButton);
            RegisterName(nameScope, "lblSaveButton", saveButton);

            lblchatheader = chatHeaderLabel;
            ImgClosePopup = closePopupImage;
            lblDealerchat = dealerChatLabel;
            DealerChatPicker = dealerChatPicker;
            lblPlayerchat = playerChatLabel;
            PlayerChatPicker = playerChatPicker;
            lblWinText = winTextLabel;
            WinningTextPicker = winningTextPicker;
            lblfontsize = fontSizeLabel;
            FontSizePicker = fontSizePicker;
            Uncheck = uncheckImage;
            Check = checkImage;
            lblDisableEmo = disableEmoLabel;
            ColorPickerSlide1 = dealerColorPicker;
            ColorPickerSlide2 = playerColorPicker;
            ColorPickerSlide3 = winningTextColorPicker;
            FontSizeSLide = fontSizeSlide;
            ImgFooterBG = footerImage;
            LblBack = backButton;
            lblSaveButton = saveButton;

            CloseWhenBackgroundIsClicked = false;
            HasKeyboardOffset = false;
            BackgroundColor = new Color(0.027450980618596077, 0.0313725508749485, 0.03921568766236305, 0.6000000238418579);
            Animation = scaleAnimation;

            // Outer grid filling the whole relative layout
            mainGrid.RowSpacing = 0d;
            mainGrid.ColumnSpacing = 0d;
            mainGrid.SetValue(RelativeLayout.HeightConstraintProperty, Constraint.RelativeToParent(parent => parent.Height));
            mainGrid.SetValue(RelativeLayout.WidthConstraintProperty, Constraint.RelativeToParent(parent => parent.Width));
            mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
            mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(94, GridUnitType.Star) });
            mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(20, GridUnitType.Star) });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(60, GridUnitType.Star) });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(20, GridUnitType.Star) });

            // Popup body
            Grid.SetRow(popupGrid, 1);
            Grid.SetColumn(popupGrid, 1);
            popupGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) });
            popupGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(45, GridUnitType.Star) });
            popupGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(45, GridUnitType.Star) });
            popupGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) });
            popupGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
            popupGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(25, GridUnitType.Star) });
            popupGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(25, GridUnitType.Star) });
            popupGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(25, GridUnitType.Star) });
            popupGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(25, GridUnitType.Star) });
            popupGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });

            Grid.SetRow(backgroundImage, 0);
            Grid.SetRowSpan(backgroundImage, 6);
            Grid.SetColumn(backgroundImage, 0);
            Grid.SetColumnSpan(backgroundImage, 4);
            backgroundImage.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.Icon_PopupBackground));
            backgroundImage.Aspect = Aspect.Fill;
            popupGrid.Children.Add(backgroundImage);

            Grid.SetRow(headerImage, 0);
            Grid.SetColumn(headerImage, 0);
            Grid.SetColumnSpan(headerImage, 4);
            headerImage.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.Icon_PopupHeader));
            headerImage.Aspect = Aspect.Fill;
            popupGrid.Children.Add(headerImage);

            Grid.SetRow(chatHeaderLabel, 0);
            Grid.SetColumn(chatHeaderLabel, 0);
            Grid.SetColumnSpan(chatHeaderLabel, 4);
            chatHeaderLabel.SetDynamicResource(VisualElement.StyleProperty, "CommonLabelColor");
            chatHeaderLabel.HorizontalOptions = LayoutOptions.CenterAndExpand;
            chatHeaderLabel.VerticalOptions = LayoutOptions.Center;
            chatHeaderLabel.Text = Translate("lblchatheader");
            chatHeaderLabel.FontSize = 20d;
            popupGrid.Children.Add(chatHeaderLabel);

            Grid.SetRow(closePopupImage, 0);
            Grid.SetColumn(closePopupImage, 1);
            Grid.SetColumnSpan(closePopupImage, 3);
            closePopupImage.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.Icon_PopupPageClose));
            closePopupImage.WidthRequest = 40d;
            closePopupImage.HeightRequest = 40d;
            closePopupImage.HorizontalOptions = LayoutOptions.End;
            closePopupImage.VerticalOptions = LayoutOptions.StartAndExpand;
            closePopupImage.Margin = new Thickness(5d, 5d, 5d, 9d);
            closePopupTap.Tapped += OnBtnClosePopup;
            closePopupImage.GestureRecognizers.Add(closePopupTap);
            popupGrid.Children.Add(closePopupImage);

            // Scrollable settings area
            Grid.SetRow(settingsScrollView, 1);
            Grid.SetRowSpan(settingsScrollView, 4);
            Grid.SetColumn(settingsScrollView, 0);
            Grid.SetColumnSpan(settingsScrollView, 4);
            settingsScrollView.BackgroundColor = Color.Transparent;
            settingsScrollView.VerticalOptions = LayoutOptions.FillAndExpand;
            settingsScrollView.Margin = new Thickness(10d, 0d, 10d, 0d);

            settingsGrid.RowSpacing = 0d;
            settingsGrid.ColumnSpacing = 0d;
            hideSlidesTap.Tapped += HideAllSlides;
            settingsGrid.GestureRecognizers.Add(hideSlidesTap);
            settingsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30) });
            settingsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
            settingsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
            settingsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
            settingsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
            settingsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30) });
            settingsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30) });
            settingsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
            settingsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
            settingsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30) });
            settingsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50, GridUnitType.Star) });
            settingsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(40, GridUnitType.Star) });
            settingsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(10, GridUnitType.Star) });

            Grid.SetRow(resetImage, 0);
            Grid.SetColumn(resetImage, 1);
            Grid.SetColumnSpan(resetImage, 2);
            resetImage.Source = "IconReset";
            resetImage.WidthRequest = 30d;
            resetImage.HeightRequest = 30d;
            resetImage.HorizontalOptions = LayoutOptions.EndAndExpand;
            resetImage.VerticalOptions = LayoutOptions.Center;
            resetTap.Tapped += ResetSetting;
            resetImage.GestureRecognizers.Add(resetTap);
            settingsGrid.Children.Add(resetImage);

            // Dealer chat colour
            Grid.SetRow(dealerChatLabel, 1);
            Grid.SetColumn(dealerChatLabel, 0);
            dealerChatLabel.Text = Translate("lblDealerchat");
            dealerChatLabel.FontSize = 15d;
            dealerChatLabel.SetDynamicResource(VisualElement.StyleProperty, "CommonLabelColor");
            dealerChatLabel.HorizontalOptions = LayoutOptions.Start;
            dealerChatLabel.VerticalOptions = LayoutOptions.Center;
            settingsGrid.Children.Add(dealerChatLabel);

            Grid.SetRow(dealerChatPicker, 1);
            Grid.SetColumn(dealerChatPicker, 1);
            Grid.SetColumnSpan(dealerChatPicker, 2);
            dealerChatPicker.SetBinding(VisualElement.BackgroundColorProperty, new Binding("SelectedDealerColor"));
            dealerChatPicker.SetValue(global::RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView.CornerRadiusProperty, 1d);
            dealerChatPicker.Margin = new Thickness(0d, 10d, 0d, 10d);
            dealerChatPickerTap.Tapped += OnDealerChatPicker;
            dealerChatPicker.GestureRecognizers.Add(dealerChatPickerTap);
            settingsGrid.Children.Add(dealerChatPicker);

            Grid.SetRow(dealerMoreImage, 1);
            Grid.SetColumn(dealerMoreImage, 2);
            dealerMoreImage.Source = "iconmore";
            dealerMoreImage.VerticalOptions = LayoutOptions.Center;
            dealerMoreImage.WidthRequest = 25d;
            dealerMoreImage.HeightRequest = 25d;
            dealerMoreImage.HorizontalOptions = LayoutOptions.End;
            dealerMoreTap.Tapped += OnDealerChatPicker;
            dealerMoreImage.GestureRecognizers.Add(dealerMoreTap);
            settingsGrid.Children.Add(dealerMoreImage);

            // Player chat colour
            Grid.SetRow(playerChatLabel, 2);
            Grid.SetColumn(playerChatLabel, 0);
            playerChatLabel.Text = Translate("lblPlayerchat");
            playerChatLabel.FontSize = 15d;
            playerChatLabel.SetDynamicResource(VisualElement.StyleProperty, "CommonLabelColor");
            playerChatLabel.HorizontalOptions = LayoutOptions.Start;
            playerChatLabel.VerticalOptions = LayoutOptions.Center;
            settingsGrid.Children.Add(playerChatLabel);

            playerChatPicker.SetValue(global::RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView.CornerRadiusProperty, 1d);
            Grid.SetRow(playerChatPicker, 2);
            Grid.SetColumn(playerChatPicker, 1);
            Grid.SetColumnSpan(playerChatPicker, 2);
            playerChatPicker.SetBinding(VisualElement.BackgroundColorProperty, new Binding("SelectedPlayerColor"));
            playerChatPicker.Margin = new Thickness(0d, 10d, 0d, 10d);
            playerChatPickerTap.Tapped += OnPlayerChatPicker;
            playerChatPicker.GestureRecognizers.Add(playerChatPickerTap);
            settingsGrid.Children.Add(playerChatPicker);

            Grid.SetRow(playerMoreImage, 2);
            Grid.SetColumn(playerMoreImage, 2);
            playerMoreImage.Source = "iconmore";
            playerMoreImage.VerticalOptions = LayoutOptions.Center;
            playerMoreImage.WidthRequest = 25d;
            playerMoreImage.HeightRequest = 25d;
            playerMoreImage.HorizontalOptions = LayoutOptions.End;
            playerMoreTap.Tapped += OnPlayerChatPicker;
            playerMoreImage.GestureRecognizers.Add(playerMoreTap);
            settingsGrid.Children.Add(playerMoreImage);

            // Winning text colour
            Grid.SetRow(winTextLabel, 3);
            Grid.SetColumn(winTextLabel, 0);
            winTextLabel.Text = Translate("lblWinText");
            winTextLabel.FontSize = 15d;
            winTextLabel.SetDynamicResource(VisualElement.StyleProperty, "CommonLabelColor");
            winTextLabel.HorizontalOptions = LayoutOptions.Start;
            winTextLabel.VerticalOptions = LayoutOptions.Center;
            settingsGrid.Children.Add(winTextLabel);

            winningTextPicker.SetValue(global::RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView.CornerRadiusProperty, 1d);
            Grid.SetRow(winningTextPicker, 3);
            Grid.SetColumn(winningTextPicker, 1);
            Grid.SetColumnSpan(winningTextPicker, 2);
            winningTextPicker.SetBinding(VisualElement.BackgroundColorProperty, new Binding("SelectedWinningTextColor"));
            winningTextPicker.Margin = new Thickness(0d, 10d, 0d, 10d);
            winningTextPickerTap.Tapped += OnWinningTextPicker;
            winningTextPicker.GestureRecognizers.Add(winningTextPickerTap);
            settingsGrid.Children.Add(winningTextPicker);

            Grid.SetRow(winningMoreImage, 3);
            Grid.SetColumn(winningMoreImage, 2);
            winningMoreImage.Source = "iconmore";
            winningMoreImage.VerticalOptions = LayoutOptions.Center;
            winningMoreImage.WidthRequest = 25d;
            winningMoreImage.HeightRequest = 25d;
            winningMoreImage.HorizontalOptions = LayoutOptions.End;
            winningMoreTap.Tapped += OnWinningTextPicker;
            winningMoreImage.GestureRecognizers.Add(winningMoreTap);
            settingsGrid.Children.Add(winningMoreImage);

            // Chat font size
            Grid.SetRow(fontSizeLabel, 4);
            Grid.SetColumn(fontSizeLabel, 0);
            fontSizeLabel.Text = Translate("lblfontsize");
            fontSizeLabel.FontSize = 15d;
            fontSizeLabel.SetDynamicResource(VisualElement.StyleProperty, "CommonLabelColor");
            fontSizeLabel.HorizontalOptions = LayoutOptions.Start;
            fontSizeLabel.VerticalOptions = LayoutOptions.Center;
            settingsGrid.Children.Add(fontSizeLabel);

            fontSizePicker.SetValue(global::RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView.CornerRadiusProperty, 1d);
            Grid.SetRow(fontSizePicker, 4);
            Grid.SetColumn(fontSizePicker, 1);
            Grid.SetColumnSpan(fontSizePicker, 2);
            fontSizePicker.BackgroundColor = Color.White;
            fontSizePicker.Margin = new Thickness(0d, 10d, 0d, 10d);
            fontSizePickerTap.Tapped += OnFontSizePicker;
            fontSizePicker.GestureRecognizers.Add(fontSizePickerTap);
            settingsGrid.Children.Add(fontSizePicker);

            Grid.SetRow(fontSizeValueLabel, 4);
            Grid.SetColumn(fontSizeValueLabel, 1);
            fontSizeValueLabel.SetBinding(Label.TextProperty, new Binding("ChatFontSizeText"));
            fontSizeValueLabel.FontSize = 15d;
            fontSizeValueLabel.TextColor = Color.Black;
            fontSizeValueLabel.HorizontalOptions = LayoutOptions.Center;
            fontSizeValueLabel.VerticalOptions = LayoutOptions.Center;
            fontSizeValueLabel.Margin = new Thickness(0d, 0d, 15d, 0d);
            fontSizeValueTap.Tapped += OnFontSizePicker;
            fontSizeValueLabel.GestureRecognizers.Add(fontSizeValueTap);
            settingsGrid.Children.Add(fontSizeValueLabel);

            Grid.SetRow(fontSizeMoreImage, 4);
            Grid.SetColumn(fontSizeMoreImage, 2);
            fontSizeMoreImage.Source = "iconmore";
            fontSizeMoreImage.VerticalOptions = LayoutOptions.Center;
            fontSizeMoreImage.WidthRequest = 25d;
            fontSizeMoreImage.HeightRequest = 25d;
            fontSizeMoreImage.HorizontalOptions = LayoutOptions.End;
            fontSizeMoreTap.Tapped += OnFontSizePicker;
            fontSizeMoreImage.GestureRecognizers.Add(fontSizeMoreTap);
            settingsGrid.Children.Add(fontSizeMoreImage);

            // Disable emoticons check box
            Grid.SetRow(uncheckImage, 5);
            Grid.SetColumn(uncheckImage, 0);
            uncheckImage.Margin = new Thickness(2d);
            uncheckImage.HorizontalOptions = LayoutOptions.Start;
            uncheckImage.VerticalOptions = LayoutOptions.Center;
            uncheckImage.Source = "CheckBox1";
            uncheckImage.Opacity = 1d;
            uncheckImage.WidthRequest = 35d;
            uncheckImage.HeightRequest = 35d;
            uncheckTap.Tapped += OnDisableEmo;
            uncheckImage.GestureRecognizers.Add(uncheckTap);
            settingsGrid.Children.Add(uncheckImage);

            Grid.SetRow(checkImage, 5);
            Grid.SetColumn(checkImage, 0);
            checkImage.Margin = new Thickness(2d);
            checkImage.HorizontalOptions = LayoutOptions.Start;
            checkImage.VerticalOptions = LayoutOptions.Center;
            checkImage.Source = "CheckBox2";
            checkImage.Opacity = 1d;
            checkImage.WidthRequest = 35d;
            checkImage.HeightRequest = 35d;
            checkTap.Tapped += OnDisableEmo;
            checkImage.GestureRecognizers.Add(checkTap);
            settingsGrid.Children.Add(checkImage);

            Grid.SetRow(disableEmoLabel, 5);
            Grid.SetColumn(disableEmoLabel, 0);
            Grid.SetColumnSpan(disableEmoLabel, 2);
            disableEmoLabel.Text = Translate("lblDisableEmo");
            disableEmoLabel.FontSize = 13d;
            disableEmoLabel.SetDynamicResource(VisualElement.StyleProperty, "CommonLabelColor");
            disableEmoLabel.HorizontalOptions = LayoutOptions.StartAndExpand;
            disableEmoLabel.VerticalOptions = LayoutOptions.Center;
            disableEmoLabel.Margin = new Thickness(40d, 0d, 0d, 0d);
            disableEmoTap.Tapped += OnDisableEmo;
            disableEmoLabel.GestureRecognizers.Add(disableEmoTap);
            settingsGrid.Children.Add(disableEmoLabel);

            // Pop-out pickers
            Grid.SetRow(dealerColorPicker, 2);
            Grid.SetRowSpan(dealerColorPicker, 4);
            Grid.SetColumn(dealerColorPicker, 1);
            Grid.SetColumnSpan(dealerColorPicker, 2);
            dealerColorPicker.WidthRequest = 150d;
            dealerColorPicker.HeightRequest = 170d;
            dealerColorPicker.HorizontalOptions = LayoutOptions.Start;
            dealerColorPicker.VerticalOptions = LayoutOptions.Start;
            settingsGrid.Children.Add(dealerColorPicker);

            Grid.SetRow(playerColorPicker, 3);
            Grid.SetRowSpan(playerColorPicker, 5);
            Grid.SetColumn(playerColorPicker, 1);
            Grid.SetColumnSpan(playerColorPicker, 2);
            playerColorPicker.WidthRequest = 150d;
            playerColorPicker.HeightRequest = 170d;
            playerColorPicker.HorizontalOptions = LayoutOptions.Start;
            playerColorPicker.VerticalOptions = LayoutOptions.Start;
            settingsGrid.Children.Add(playerColorPicker);

            Grid.SetRow(winningTextColorPicker, 4);
            Grid.SetRowSpan(winningTextColorPicker, 5);
            Grid.SetColumn(winningTextColorPicker, 1);
            Grid.SetColumnSpan(winningTextColorPicker, 2);
            winningTextColorPicker.WidthRequest = 150d;
            winningTextColorPicker.HeightRequest = 170d;
            winningTextColorPicker.HorizontalOptions = LayoutOptions.Start;
            winningTextColorPicker.VerticalOptions = LayoutOptions.Start;
            settingsGrid.Children.Add(winningTextColorPicker);

            Grid.SetRow(fontSizeSlide, 5);
            Grid.SetRowSpan(fontSizeSlide, 4);
            Grid.SetColumn(fontSizeSlide, 1);
            Grid.SetColumnSpan(fontSizeSlide, 2);
            fontSizeSlide.WidthRequest = 150d;
            fontSizeSlide.HeightRequest = 90d;
            fontSizeSlide.HorizontalOptions = LayoutOptions.Start;
            fontSizeSlide.VerticalOptions = LayoutOptions.Start;
            fontSizeSlide.FontSizeCommand += FontSizeCommand;
            settingsGrid.Children.Add(fontSizeSlide);

            settingsScrollView.Content = settingsGrid;
            popupGrid.Children.Add(settingsScrollView);

            // Footer with back and save buttons
            Grid.SetRow(footerImage, 5);
            Grid.SetColumn(footerImage, 0);
            Grid.SetColumnSpan(footerImage, 4);
            footerImage.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.Icon_PopupFooter));
            footerImage.Aspect = Aspect.Fill;
            footerImage.Margin = new Thickness(1d);
            popupGrid.Children.Add(footerImage);

            Grid.SetRow(backButton, 5);
            Grid.SetColumn(backButton, 1);
            backButton.VerticalOptions = LayoutOptions.Center;
            backButton.HorizontalOptions = LayoutOptions.Center;
            backButton.SetValue(SubmitImage.RegularSourceProperty, ImageSource.FromFile("BtnBlank"));
            backButton.WidthRequest = 164d;
            backButton.HeightRequest = 40d;
            backButton.LabelText = Translate("LblBack");
            backButton.SetValue(SubmitImage.RegularScaleProperty, 1d);
            backButton.SetValue(SubmitImage.PressedScaleProperty, 0.9);
            backButton.Completed += CancelHandle_TouchCompleted;
            popupGrid.Children.Add(backButton);

            Grid.SetRow(saveButton, 5);
            Grid.SetColumn(saveButton, 2);
            saveButton.VerticalOptions = LayoutOptions.Center;
            saveButton.HorizontalOptions = LayoutOptions.Center;
            saveButton.SetValue(SubmitImage.RegularSourceProperty, ImageSource.FromFile("BtnBlank"));
            saveButton.WidthRequest = 164d;
            saveButton.HeightRequest = 40d;
            saveButton.LabelText = Translate("lblSaveButton");
            saveButton.SetValue(SubmitImage.RegularScaleProperty, 1d);
            saveButton.SetValue(SubmitImage.PressedScaleProperty, 0.9);
            saveButton.Completed += Handle_TouchCompleted;
            popupGrid.Children.Add(saveButton);

            mainGrid.Children.Add(popupGrid);
            ((System.Collections.Generic.ICollection<View>)rootLayout.Children).Add(mainGrid);
            Content = rootLayout;
        }

        private static void RegisterName(INameScope nameScope, string name, Element element)
        {
            nameScope.RegisterName(name, element);
            // An existing StyleId is kept; only an unset one takes the registered name.
            if (element.StyleId == null)
            {
                element.StyleId = name;
            }
        }

        private static string Translate(string key)
        {
            // Resolves a resource key to display text by invoking the markup extension directly,
            // passing no service provider.
            return (string)new TranslateExtension { Text = key }.ProvideValue(null);
        }
    }
}
