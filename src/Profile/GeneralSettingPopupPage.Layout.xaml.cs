/*
 * Builds the general-settings popup in code rather than XAML, so `InitializeComponent` here
 * creates every view and assigns it to the fields the rest of the partial class uses. A 3×3 star
 * grid centres the popup at 94% of the width and 60% of the height. Inside, the popup has a header
 * row, a scrolling body and a footer with Back and Save buttons. Small static helpers build the
 * repeated pieces: translated labels, tap handlers, checkbox images and section borders.
 */
using System;
using RalriBex.LanguageHelpers;
using RalriBex.UtilityClasses;
using RalriBex.Views.ActionButton;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using RoundedBox = RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView;

namespace RalriBex.Views.Profile
{
    public partial class GeneralSettingPopupPage : Rg.Plugins.Popup.Pages.PopupPage
    {
        private Label lblGnrlSettHeader;
        private Image ImgClosePopup;
        private Label lbllogout;
        /// <summary>
        /// Each option keeps two images in the same cell, a CheckBox1 image shown at opacity 1 and
        /// a CheckBox2 image hidden at opacity 0, plus a label. All three run one tap handler, so
        /// tapping the label has the same effect as tapping the box.
        /// </summary>
        private Image ExitBtn;
        private Image ExitBtn1;
        private Label lblExit;
        private Image DisableBtn;
        private Image DisableBtn1;
        private Label lblPopuppg;
        private Image EnableSponsorBtn;
        private Image EnableSponsorBtn1;
        private Label lblEnblspsrlnk;
        private Image BinvitationBtn;
        private Image BinvitationBtn1;
        private Label lblBlkInvite;
        private Image ImgFooterBG;
        private SubmitImage LblBack;
        private SubmitImage lblSaveButton;

        /// <summary>
        /// This is applied with `SetDynamicResource`, so the labels pick up a replaced style
        /// resource without being rebuilt.
        /// </summary>
        private const string LabelStyleKey = "CommonLabelColor";

        private void InitializeComponent()
        {
            CloseWhenBackgroundIsClicked = false;
            HasKeyboardOffset = false;
            BackgroundColor = Color.FromRgba(7, 8, 10, 153);
            Animation = new ScaleAnimation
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

            var mainLayout = new RelativeLayout();

            var outerGrid = new Grid
            {
                RowSpacing = 0d,
                ColumnSpacing = 0d,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(94, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) }
                },
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(20, GridUnitType.Star) },
                    new RowDefinition { Height = new GridLength(60, GridUnitType.Star) },
                    new RowDefinition { Height = new GridLength(20, GridUnitType.Star) }
                }
            };

            var popupGrid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(45, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(45, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) }
                },
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(50) },
                    new RowDefinition { Height = new GridLength(100, GridUnitType.Star) },
                    new RowDefinition { Height = new GridLength(50) }
                }
            };
            Grid.SetRow(popupGrid, 1);
            Grid.SetColumn(popupGrid, 1);

            var backgroundImage = new Image { Aspect = Aspect.Fill };
            backgroundImage.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.Icon_PopupBackground));
            Grid.SetRow(backgroundImage, 0);
            Grid.SetRowSpan(backgroundImage, 3);
            Grid.SetColumn(backgroundImage, 0);
            Grid.SetColumnSpan(backgroundImage, 4);
            popupGrid.Children.Add(backgroundImage);

            var headerImage = new Image { Aspect = Aspect.Fill };
            headerImage.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.Icon_PopupHeader));
            Grid.SetRow(headerImage, 0);
            Grid.SetColumn(headerImage, 0);
            Grid.SetColumnSpan(headerImage, 4);
            popupGrid.Children.Add(headerImage);

            lblGnrlSettHeader = new Label
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.Center,
                Text = Translate("lblGnrlSettHeader"),
                FontSize = 20d
            };
            lblGnrlSettHeader.SetDynamicResource(VisualElement.StyleProperty, LabelStyleKey);
            Grid.SetRow(lblGnrlSettHeader, 0);
            Grid.SetColumn(lblGnrlSettHeader, 0);
            Grid.SetColumnSpan(lblGnrlSettHeader, 4);
            popupGrid.Children.Add(lblGnrlSettHeader);

            ImgClosePopup = new Image
            {
                WidthRequest = 40d,
                HeightRequest = 40d,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.StartAndExpand,
                Margin = new Thickness(5d, 5d, 5d, 9d)
            };
            ImgClosePopup.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.Icon_PopupPageClose));
            AddTap(ImgClosePopup, OnBtnClosePopup);
            Grid.SetRow(ImgClosePopup, 0);
            Grid.SetColumn(ImgClosePopup, 1);
            Grid.SetColumnSpan(ImgClosePopup, 3);
            popupGrid.Children.Add(ImgClosePopup);

            var scrollView = new ScrollView
            {
                BackgroundColor = Color.Transparent,
                Margin = new Thickness(10d, 0d, 10d, 4d)
            };
            Grid.SetRow(scrollView, 1);
            Grid.SetColumn(scrollView, 0);
            Grid.SetColumnSpan(scrollView, 4);

            var contentGrid = new Grid
            {
                RowSpacing = 0d,
                ColumnSpacing = 0d,
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(30) },
                    new RowDefinition { Height = new GridLength(80) },
                    new RowDefinition { Height = new GridLength(15) },
                    new RowDefinition { Height = new GridLength(120) }
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(100, GridUnitType.Star) }
                }
            };

            var resetImage = new Image
            {
                Source = "IconReset",
                WidthRequest = 30d,
                HeightRequest = 30d,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.Start
            };
            AddTap(resetImage, OnResetButton);
            Grid.SetRow(resetImage, 0);
            Grid.SetColumn(resetImage, 0);
            contentGrid.Children.Add(resetImage);

            var logoutGrid = new Grid
            {
                RowSpacing = 0d,
                ColumnSpacing = 0d,
                Padding = new Thickness(0d),
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(30) },
                    new RowDefinition { Height = new GridLength(40) }
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(12, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(88, GridUnitType.Star) }
                }
            };
            Grid.SetRow(logoutGrid, 1);
            Grid.SetColumn(logoutGrid, 0);

            logoutGrid.Children.Add(CreateBorder(2));

            lbllogout = new Label
            {
                Text = Translate("lbllogout"),
                FontSize = 15d,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start,
                Margin = new Thickness(5d, 5d, 0d, 0d)
            };
            lbllogout.SetDynamicResource(VisualElement.StyleProperty, LabelStyleKey);
            Grid.SetRow(lbllogout, 0);
            Grid.SetColumn(lbllogout, 0);
            Grid.SetColumnSpan(lbllogout, 2);
            logoutGrid.Children.Add(lbllogout);

            ExitBtn = CreateCheckBox("CheckBox1", 1d, 1, OnExitBtnClick);
            logoutGrid.Children.Add(ExitBtn);
            ExitBtn1 = CreateCheckBox("CheckBox2", 0d, 1, OnExitBtnClick);
            logoutGrid.Children.Add(ExitBtn1);
            lblExit = CreateOptionLabel("lbllogoutconsider", 1, OnExitBtnClick);
            logoutGrid.Children.Add(lblExit);

            contentGrid.Children.Add(logoutGrid);

            var optionsGrid = new Grid
            {
                RowSpacing = 0d,
                ColumnSpacing = 0d,
                Padding = new Thickness(0d),
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(12, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(88, GridUnitType.Star) }
                },
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(40) },
                    new RowDefinition { Height = new GridLength(40) },
                    new RowDefinition { Height = new GridLength(40) }
                }
            };
            Grid.SetRow(optionsGrid, 3);
            Grid.SetColumn(optionsGrid, 0);

            optionsGrid.Children.Add(CreateBorder(3));

            DisableBtn = CreateCheckBox("CheckBox1", 1d, 0, OnDisableBtnClick);
            optionsGrid.Children.Add(DisableBtn);
            DisableBtn1 = CreateCheckBox("CheckBox2", 0d, 0, OnDisableBtnClick);
            optionsGrid.Children.Add(DisableBtn1);
            lblPopuppg = CreateOptionLabel("lblPopuppg", 0, OnDisableBtnClick);
            optionsGrid.Children.Add(lblPopuppg);

            EnableSponsorBtn = CreateCheckBox("CheckBox1", 1d, 1, OnEnableSponsorBtnClick);
            optionsGrid.Children.Add(EnableSponsorBtn);
            EnableSponsorBtn1 = CreateCheckBox("CheckBox2", 0d, 1, OnEnableSponsorBtnClick);
            optionsGrid.Children.Add(EnableSponsorBtn1);
            lblEnblspsrlnk = CreateOptionLabel("lblEnblspsrlnk", 1, OnEnableSponsorBtnClick);
            optionsGrid.Children.Add(lblEnblspsrlnk);

            BinvitationBtn = CreateCheckBox("CheckBox1", 1d, 2, OnBinvitationBtnClick);
            optionsGrid.Children.Add(BinvitationBtn);
            BinvitationBtn1 = CreateCheckBox("CheckBox2", 0d, 2, OnBinvitationBtnClick);
            optionsGrid.Children.Add(BinvitationBtn1);
            lblBlkInvite = CreateOptionLabel("lblBlkInvite", 2, OnBinvitationBtnClick);
            optionsGrid.Children.Add(lblBlkInvite);

            contentGrid.Children.Add(optionsGrid);
            scrollView.Content = contentGrid;
            popupGrid.Children.Add(scrollView);

            ImgFooterBG = new Image
            {
                Aspect = Aspect.Fill,
                Margin = new Thickness(1d)
            };
            ImgFooterBG.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.Icon_PopupFooter));
            Grid.SetRow(ImgFooterBG, 2);
            Grid.SetColumn(ImgFooterBG, 0);
            Grid.SetColumnSpan(ImgFooterBG, 4);
            popupGrid.Children.Add(ImgFooterBG);

            LblBack = new SubmitImage
            {
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 164d,
                HeightRequest = 40d,
                HorizontalOptions = LayoutOptions.Center
            };
            LblBack.SetValue(SubmitImage.RegularSourceProperty, ImageSource.FromFile("BtnBlank"));
            LblBack.LabelText = Translate("LblBack");
            LblBack.SetValue(SubmitImage.RegularScaleProperty, 1d);
            LblBack.SetValue(SubmitImage.PressedScaleProperty, 0.9);
            LblBack.Completed += CancelHandle_TouchCompleted;
            Grid.SetRow(LblBack, 2);
            Grid.SetColumn(LblBack, 1);
            popupGrid.Children.Add(LblBack);

            lblSaveButton = new SubmitImage
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            lblSaveButton.SetValue(SubmitImage.RegularSourceProperty, ImageSource.FromFile("BtnBlank"));
            lblSaveButton.LabelText = Translate("lblSaveButton");
            lblSaveButton.SetValue(SubmitImage.RegularScaleProperty, 1d);
            lblSaveButton.SetValue(SubmitImage.PressedScaleProperty, 0.9);
            lblSaveButton.Completed += Handle_TouchCompleted;
            Grid.SetRow(lblSaveButton, 2);
            Grid.SetColumn(lblSaveButton, 2);
            popupGrid.Children.Add(lblSaveButton);

            outerGrid.Children.Add(popupGrid);

            mainLayout.Children.Add(outerGrid,
                widthConstraint: Constraint.RelativeToParent(parent => parent.Width),
                heightConstraint: Constraint.RelativeToParent(parent => parent.Height));

            Content = mainLayout;
        }

        private static string Translate(string key)
        {
            // Resolves the key through `TranslateExtension` with no service provider and casts the
            // result to string.
            return (string)new TranslateExtension { Text = key }.ProvideValue(null);
        }

        private static void AddTap(View view, EventHandler onTapped)
        {
            var tap = new TapGestureRecognizer();
            tap.Tapped += onTapped;
            view.GestureRecognizers.Add(tap);
        }

        /// <summary>
        /// Puts the image in column 0 of the given row; the caller adds it to the grid.
        /// </summary>
        private static Image CreateCheckBox(string source, double opacity, int row, EventHandler onTapped)
        {
            var image = new Image
            {
                Source = source,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                Opacity = opacity,
                WidthRequest = 25d,
                HeightRequest = 25d,
                Margin = new Thickness(10d, 0d, -10d, 0d)
            };
            AddTap(image, onTapped);
            Grid.SetRow(image, row);
            Grid.SetColumn(image, 0);
            return image;
        }

        private static Label CreateOptionLabel(string key, int row, EventHandler onTapped)
        {
            var label = new Label
            {
                Text = Translate(key),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start
            };
            label.SetDynamicResource(VisualElement.StyleProperty, LabelStyleKey);
            AddTap(label, onTapped);
            Grid.SetRow(label, row);
            Grid.SetColumn(label, 1);
            return label;
        }

        /// <summary>
        /// `rowSpan` must match the section's row count so the outline covers it: 2 for the logout
        /// section, 3 for the options section.
        /// </summary>
        private static RoundedBox CreateBorder(int rowSpan)
        {
            var border = new RoundedBox
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BorderColor = Color.FromRgb(87, 87, 87),
                BorderThickness = 1,
                BackgroundColor = Color.Transparent,
                CornerRadius = 3d
            };
            Grid.SetRow(border, 0);
            Grid.SetRowSpan(border, rowSpan);
            Grid.SetColumn(border, 0);
            Grid.SetColumnSpan(border, 2);
            return border;
        }
    }
}
