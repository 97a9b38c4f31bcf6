/*
 * Builds the bounty info popup in code: a centered grid with header, close icon, detail labels
 * bound to the binding context and an OK button, then registers each named element.
 */
using RalriBex.LanguageHelpers;
using RalriBex.UtilityClasses;
using RalriBex.Views.ActionButton;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalriBex.Views.GlobalTournaments
{
    public partial class BountyTournamentInfo : PopupPage
    {
        /// <summary>
        /// The player and pool label pairs share detail row 2 and both start hidden, so showing
        /// both pairs at once would overlap them.
        /// </summary>
        private Label LblBountyInfo, LblBountyType, LblBountyTypeTxt, LblBountyFees, LblBountyFeesTxt, LblBountyPlayer, LblBountyPlayerTxt,
            LblBountyPool, LblBountyPoolTxt, LblBountyDescription, LblBountyDescriptionTxt;
        private Image ImgClosePopup, ImgFooterBG;
        private SubmitImage lblOK;

        private void InitializeComponent()
        {
            string Translate(string key) =>
                (string)new TranslateExtension { Text = key }.ProvideValue(null);

            GridLength Star(double value) => new GridLength(value, GridUnitType.Star);

            Image PopupImage(ImageSource source)
            {
                var image = new Image { Aspect = Aspect.Fill };
                image.SetBinding(Image.SourceProperty, new Binding(".", source: source));
                return image;
            }

            Label DetailLabel(int row, int column, int columnSpan)
            {
                var label = new Label
                {
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    VerticalOptions = LayoutOptions.Center,
                    FontSize = 15
                };
                Grid.SetRow(label, row);
                Grid.SetColumn(label, column);
                Grid.SetColumnSpan(label, columnSpan);
                label.SetDynamicResource(VisualElement.StyleProperty, "CommonLabelColor");
                return label;
            }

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
                EasingIn = Easing.CubicIn,
                EasingOut = Easing.SpringOut,
                HasBackgroundAnimation = true
            };

            // Popup frame: background, header, title and close icon
            var background = PopupImage(AnimationCLS.Icon_PopupBackground);
            Grid.SetRow(background, 0);
            Grid.SetRowSpan(background, 3);
            Grid.SetColumn(background, 0);
            Grid.SetColumnSpan(background, 3);

            var header = PopupImage(AnimationCLS.Icon_PopupHeader);
            Grid.SetRow(header, 0);
            Grid.SetColumn(header, 0);
            Grid.SetColumnSpan(header, 3);

            LblBountyInfo = new Label
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.Center,
                TextColor = new Color(0.7254902124404907, 0.7254902124404907, 0.7254902124404907, 1),
                FontSize = 20
            };
            Grid.SetRow(LblBountyInfo, 0);
            Grid.SetColumn(LblBountyInfo, 1);
            LblBountyInfo.Text = Translate("LblBountyInfo");

            ImgClosePopup = new Image
            {
                WidthRequest = 40,
                HeightRequest = 40,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.StartAndExpand,
                Margin = new Thickness(5, 5, 5, 9)
            };
            Grid.SetRow(ImgClosePopup, 0);
            Grid.SetColumn(ImgClosePopup, 1);
            Grid.SetColumnSpan(ImgClosePopup, 2);
            ImgClosePopup.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.Icon_PopupPageClose));
            var closeTap = new TapGestureRecognizer();
            closeTap.Tapped += OnBtnClosePopup;
            ImgClosePopup.GestureRecognizers.Add(closeTap);

            // Bounty details
            LblBountyType = DetailLabel(0, 1, 3);
            LblBountyType.Text = Translate("LblBountyType");

            LblBountyTypeTxt = DetailLabel(0, 3, 4);
            LblBountyTypeTxt.SetBinding(Label.TextProperty, "BountyType");
            LblBountyTypeTxt.Margin = new Thickness(5, 0, 0, 0);

            LblBountyFees = DetailLabel(1, 1, 3);
            LblBountyFees.Text = Translate("LblBountyFees");

            LblBountyFeesTxt = DetailLabel(1, 3, 4);
            LblBountyFeesTxt.SetBinding(Label.TextProperty, "BountyFees");
            LblBountyFeesTxt.Margin = new Thickness(5, 0, 0, 0);

            LblBountyPlayer = DetailLabel(2, 1, 3);
            LblBountyPlayer.IsVisible = false;
            LblBountyPlayer.Text = Translate("LblBountyPlayer");

            LblBountyPlayerTxt = DetailLabel(2, 3, 4);
            LblBountyPlayerTxt.IsVisible = false;
            LblBountyPlayerTxt.SetBinding(Label.TextProperty, "BountyPlayer");
            LblBountyPlayerTxt.Margin = new Thickness(5, 0, 0, 0);

            LblBountyPool = DetailLabel(2, 1, 3);
            LblBountyPool.IsVisible = false;
            LblBountyPool.Text = Translate("LblBountyPool");

            LblBountyPoolTxt = DetailLabel(2, 3, 4);
            LblBountyPoolTxt.IsVisible = false;
            LblBountyPoolTxt.SetBinding(Label.TextProperty, "BountyPool");
            LblBountyPoolTxt.Margin = new Thickness(5, 0, 0, 0);

            LblBountyDescription = DetailLabel(3, 1, 4);
            LblBountyDescription.Text = Translate("LblBountyDescription");

            LblBountyDescriptionTxt = DetailLabel(4, 1, 6);
            LblBountyDescriptionTxt.SetBinding(Label.TextProperty, "BountyDesc");
            LblBountyDescriptionTxt.VerticalOptions = LayoutOptions.StartAndExpand;

            var detailsGrid = new Grid
            {
                RowSpacing = 0,
                Padding = new Thickness(0),
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = Star(2) },
                    new ColumnDefinition { Width = Star(10) },
                    new ColumnDefinition { Width = Star(19) },
                    new ColumnDefinition { Width = Star(19) },
                    new ColumnDefinition { Width = Star(10) },
                    new ColumnDefinition { Width = Star(19) },
                    new ColumnDefinition { Width = Star(19) },
                    new ColumnDefinition { Width = Star(2) }
                },
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(30) },
                    new RowDefinition { Height = new GridLength(30) },
                    new RowDefinition { Height = new GridLength(30) },
                    new RowDefinition { Height = new GridLength(30) },
                    new RowDefinition { Height = new GridLength(150) }
                }
            };
            Grid.SetRow(detailsGrid, 1);
            Grid.SetColumn(detailsGrid, 1);
            detailsGrid.Children.Add(LblBountyType);
            detailsGrid.Children.Add(LblBountyTypeTxt);
            detailsGrid.Children.Add(LblBountyFees);
            detailsGrid.Children.Add(LblBountyFeesTxt);
            detailsGrid.Children.Add(LblBountyPlayer);
            detailsGrid.Children.Add(LblBountyPlayerTxt);
            detailsGrid.Children.Add(LblBountyPool);
            detailsGrid.Children.Add(LblBountyPoolTxt);
            detailsGrid.Children.Add(LblBountyDescription);
            detailsGrid.Children.Add(LblBountyDescriptionTxt);

            var detailsScroll = new ScrollView { Content = detailsGrid };
            Grid.SetRow(detailsScroll, 1);
            Grid.SetColumn(detailsScroll, 0);
            Grid.SetColumnSpan(detailsScroll, 3);

            // Footer with OK button
            ImgFooterBG = PopupImage(AnimationCLS.Icon_PopupFooter);
            Grid.SetRow(ImgFooterBG, 2);
            Grid.SetColumn(ImgFooterBG, 0);
            Grid.SetColumnSpan(ImgFooterBG, 3);
            ImgFooterBG.Margin = new Thickness(1);

            lblOK = new SubmitImage
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                WidthRequest = 164,
                HeightRequest = 40
            };
            Grid.SetRow(lblOK, 2);
            Grid.SetColumn(lblOK, 1);
            lblOK.SetValue(SubmitImage.RegularSourceProperty, ImageSource.FromFile("BtnBlank"));
            lblOK.LabelText = Translate("lblOK");
            lblOK.SetValue(SubmitImage.RegularScaleProperty, 1.0);
            lblOK.SetValue(SubmitImage.PressedScaleProperty, 0.9);
            lblOK.Completed += Handle_TouchCompleted;

            var popupGrid = new Grid
            {
                RowSpacing = 0,
                Padding = new Thickness(0),
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = Star(20) },
                    new ColumnDefinition { Width = Star(60) },
                    new ColumnDefinition { Width = Star(20) }
                },
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(50) },
                    new RowDefinition { Height = Star(100) },
                    new RowDefinition { Height = new GridLength(50) }
                }
            };
            Grid.SetRow(popupGrid, 1);
            Grid.SetColumn(popupGrid, 1);
            popupGrid.Children.Add(background);
            popupGrid.Children.Add(header);
            popupGrid.Children.Add(LblBountyInfo);
            popupGrid.Children.Add(ImgClosePopup);
            popupGrid.Children.Add(detailsScroll);
            popupGrid.Children.Add(ImgFooterBG);
            popupGrid.Children.Add(lblOK);

            var layoutGrid = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 0,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = Star(5) },
                    new ColumnDefinition { Width = Star(90) },
                    new ColumnDefinition { Width = Star(5) }
                },
                RowDefinitions =
                {
                    new RowDefinition { Height = Star(25) },
                    new RowDefinition { Height = Star(50) },
                    new RowDefinition { Height = Star(25) }
                }
            };
            RelativeLayout.SetHeightConstraint(layoutGrid, Constraint.RelativeToParent(parent => parent.Height));
            RelativeLayout.SetWidthConstraint(layoutGrid, Constraint.RelativeToParent(parent => parent.Width));
            layoutGrid.Children.Add(popupGrid);

            var relativeLayout = new RelativeLayout();
            ((System.Collections.Generic.ICollection<View>)relativeLayout.Children).Add(layoutGrid);

            Content = new ScrollView { Content = relativeLayout };

            var nameScope = Xamarin.Forms.Internals.NameScope.GetNameScope(this) ?? new Xamarin.Forms.Internals.NameScope();
            Xamarin.Forms.Internals.NameScope.SetNameScope(this, nameScope);

            void Register(string name, Element element)
            {
                nameScope.RegisterName(name, element);
                if (element.StyleId == null)
                {
                    element.StyleId = name;
                }
            }

            Register("LblBountyInfo", LblBountyInfo);
            Register("ImgClosePopup", ImgClosePopup);
            Register("LblBountyType", LblBountyType);
            Register("LblBountyTypeTxt", LblBountyTypeTxt);
            Register("LblBountyFees", LblBountyFees);
            Register("LblBountyFeesTxt", LblBountyFeesTxt);
            Register("LblBountyPlayer", LblBountyPlayer);
            Register("LblBountyPlayerTxt", LblBountyPlayerTxt);
            Register("LblBountyPool", LblBountyPool);
            Register("LblBountyPoolTxt", LblBountyPoolTxt);
            Register("LblBountyDescription", LblBountyDescription);
            Register("LblBountyDescriptionTxt", LblBountyDescriptionTxt);
            Register("ImgFooterBG", ImgFooterBG);
            Register("lblOK", lblOK);
        }
    }
}
