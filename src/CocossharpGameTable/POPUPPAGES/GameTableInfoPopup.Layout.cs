/*
 * Builds the table info popup in code: header, close icon, eight translated caption/value rows and
 * an OK button.
 */
using System;
using RalriBex.LanguageHelpers;
using RalriBex.UtilityClasses;
using RalriBex.Views.ActionButton;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalriBex.Views.CocossharpGameTable.POPUPPAGES
{
    public partial class GameTableInfoPopup : PopupPage, IDisposable
    {
        /// <summary>
        /// Value labels bind relative paths, so they stay empty until BindingContext is set; row 0
        /// is a zero-height spacer.
        /// </summary>
        private void InitializeComponent()
        {
            CloseWhenBackgroundIsClicked = false;
            HasKeyboardOffset = false;
            Animation = new ScaleAnimation
            {
                PositionIn = MoveAnimationOptions.Center,
                PositionOut = MoveAnimationOptions.Center,
                ScaleIn = 1,
                ScaleOut = 1,
                DurationIn = 200,
                DurationOut = 200,
                EasingIn = Easing.SinOut,
                EasingOut = Easing.SinIn,
                HasBackgroundAnimation = true
            };

            // Outer grid centres the popup with 5% side margins and 20% top/bottom margins.
            var outerGrid = new Grid { RowSpacing = 0, ColumnSpacing = 0 };
            outerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) });
            outerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(90, GridUnitType.Star) });
            outerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) });
            outerGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(20, GridUnitType.Star) });
            outerGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(60, GridUnitType.Star) });
            outerGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(20, GridUnitType.Star) });

            var popupGrid = new Grid();
            popupGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20, GridUnitType.Star) });
            popupGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(60, GridUnitType.Star) });
            popupGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20, GridUnitType.Star) });
            popupGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
            popupGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(100, GridUnitType.Star) });
            popupGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });

            var backgroundImage = new Image { Aspect = Aspect.Fill };
            backgroundImage.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.Icon_PopupBackground));
            popupGrid.Children.Add(backgroundImage, 0, 3, 0, 3);

            var headerImage = new Image { Aspect = Aspect.Fill };
            headerImage.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.Icon_PopupHeader));
            popupGrid.Children.Add(headerImage, 0, 3, 0, 1);

            var titleLabel = new Label
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.Center,
                TextColor = Color.FromRgb(185, 185, 185),
                Text = "Table Info",
                FontSize = 20
            };
            popupGrid.Children.Add(titleLabel, 0, 3, 0, 1);

            var closeTap = new TapGestureRecognizer();
            closeTap.Tapped += OnBtnClosePopup;
            ImgClosePopup = new Image
            {
                WidthRequest = 40,
                HeightRequest = 40,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.StartAndExpand,
                Margin = new Thickness(5, 5, 5, 9)
            };
            ImgClosePopup.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.Icon_PopupPageClose));
            ImgClosePopup.GestureRecognizers.Add(closeTap);
            popupGrid.Children.Add(ImgClosePopup, 1, 3, 0, 1);

            // Info grid: one caption/value pair per row, first row is a zero-height spacer.
            var infoGrid = new Grid { RowSpacing = 0, Padding = new Thickness(0) };
            foreach (double width in new double[] { 2, 24, 10, 38, 24, 2 })
                infoGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(width, GridUnitType.Star) });
            infoGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0) });
            for (int row = 0; row < 8; row++)
                infoGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(11.11, GridUnitType.Star) });

            Label AddCaption(int row, string key)
            {
                var caption = new Label
                {
                    TextColor = Color.WhiteSmoke,
                    Text = (string)new TranslateExtension { Text = key }.ProvideValue(null),
                    FontSize = 16,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    VerticalOptions = LayoutOptions.Center
                };
                infoGrid.Children.Add(caption, 1, 3, row, row + 1);
                return caption;
            }

            void AddValue(int row, string path, string format = null)
            {
                var value = new Label
                {
                    TextColor = Color.WhiteSmoke,
                    FontSize = 15,
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Center
                };
                value.SetBinding(Label.TextProperty, new Binding(path, stringFormat: format));
                infoGrid.Children.Add(value, 3, 5, row, row + 1);
            }

            lblTable = AddCaption(1, "lblTableId");
            AddValue(1, "tableid");
            lblTableName = AddCaption(2, "lblTableName");
            AddValue(2, "TableName");
            lblMinLimit = AddCaption(3, "lblMinLimit");
            AddValue(3, "Min_Limit", "{0:n0}");
            lblMaxLimit = AddCaption(4, "lblMaxLimit");
            AddValue(4, "Max_Limit", "{0:n0}");
            lblRake = AddCaption(5, "lblRake");
            AddValue(5, "Rake", "{0}%");
            lblRakeCap = AddCaption(6, "lblRakeCap");
            AddValue(6, "RakeCap", "{0:n0}");
            lblLimit = AddCaption(7, "lblLimit");
            AddValue(7, "ShowGameLimit");
            lblGameType = AddCaption(8, "lblGameType");
            AddValue(8, "GameName");

            popupGrid.Children.Add(infoGrid, 0, 3, 1, 2);

            ImgFooterBG = new Image { Aspect = Aspect.Fill, Margin = new Thickness(1) };
            ImgFooterBG.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.Icon_PopupFooter));
            popupGrid.Children.Add(ImgFooterBG, 0, 3, 2, 3);

            ImgConfirm = new SubmitImage
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                WidthRequest = 164,
                HeightRequest = 40
            };
            ImgConfirm.SetValue(SubmitImage.RegularSourceProperty, ImageSource.FromFile("BtnBlank2"));
            ImgConfirm.LabelText = (string)new TranslateExtension { Text = "lblOK" }.ProvideValue(null);
            ImgConfirm.SetValue(SubmitImage.RegularScaleProperty, 1d);
            ImgConfirm.SetValue(SubmitImage.PressedScaleProperty, 0.9);
            ImgConfirm.Completed += OnBtnOkPopup;
            popupGrid.Children.Add(ImgConfirm, 1, 2, 2, 3);

            outerGrid.Children.Add(popupGrid, 1, 2, 1, 2);

            var mainLayout = new RelativeLayout();
            mainLayout.Children.Add(outerGrid,
                widthConstraint: Constraint.RelativeToParent(parent => parent.Width),
                heightConstraint: Constraint.RelativeToParent(parent => parent.Height));

            Content = new ScrollView { Content = mainLayout };
        }
    }
}
