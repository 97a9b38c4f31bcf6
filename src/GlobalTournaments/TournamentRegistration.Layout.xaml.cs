/*
 * Builds the tournament fee popup in code: a centered grid with cash, tourney chip, VIP point and
 * ticket payment rows, a hidden ticket picker, and deposit, cancel and OK buttons.
 */
namespace RalriBex.Views.GlobalTournaments {
    using System;
    using RalriBex.LanguageHelpers;
    using RalriBex.UtilityClasses;
    using RalriBex.Views.ActionButton;
    using Rg.Plugins.Popup.Animations;
    using Rg.Plugins.Popup.Enums;
    using Rg.Plugins.Popup.Pages;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    public partial class TournamentRegistration : PopupPage {
        private Label TournamentFeesLbl, lblTbuyIn, lblTAvailable, LblPayCash, LblTournyChips, LblVIPPoints, LblUseTickets, LblTicketName, LblAvailableTicket;
        /// <summary>
        /// Each payment row stacks its Btn1 and Btn2 images in the same cell. Btn1 starts fully
        /// opaque and Btn2 fully transparent.
        /// </summary>
        private Image ImgClosePopup, PopupBG, PayCashBtn1, PayCashBtn2, TourneyChipsBtn1, TourneyChipsBtn2, VIPPointsBtn1, VIPPointsBtn2,
            UseTicketsBtn1, UseTicketsBtn2, IconSort;
        private BoxView PicketBtn, Bx_Note;
        private Picker TicketPicker;
        private SubmitImage BtnDeposit, BtnCancel, BtnOk;

        private void InitializeComponent() {
            Color optionLabelColor = Color.FromRgb(193, 191, 191);
            Color valueColor = Color.FromRgb(56, 245, 255);
            Color boxColor = Color.FromRgb(23, 23, 23);

            string Translate(string key) =>
                (string)new TranslateExtension { Text = key }.ProvideValue(null);

            GridLength Star(double value) => new GridLength(value, GridUnitType.Star);

            void Place(View view, int row, int column, int rowSpan = 1, int columnSpan = 1) {
                Grid.SetRow(view, row);
                Grid.SetColumn(view, column);
                if (rowSpan != 1) {
                    Grid.SetRowSpan(view, rowSpan);
                }
                if (columnSpan != 1) {
                    Grid.SetColumnSpan(view, columnSpan);
                }
            }

            void AddTap(View view, EventHandler handler) {
                var tap = new TapGestureRecognizer();
                tap.Tapped += handler;
                view.GestureRecognizers.Add(tap);
            }

            Image RadioImage(string source, double opacity, int row, EventHandler tapped) {
                var image = new Image {
                    IsEnabled = false,
                    Source = source,
                    Opacity = opacity,
                    Margin = new Thickness(5, 0, -5, 0),
                    WidthRequest = 20,
                    HeightRequest = 20,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Start
                };
                Place(image, row, 1);
                AddTap(image, tapped);
                return image;
            }

            Label OptionLabel(int row, string key, EventHandler tapped) {
                var label = new Label {
                    IsEnabled = false,
                    Text = Translate(key),
                    TextColor = optionLabelColor,
                    FontSize = 14,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Start,
                    Margin = new Thickness(35, 0, 0, 0)
                };
                Place(label, row, 1);
                AddTap(label, tapped);
                return label;
            }

            Label ValueLabel(int row, int column, Binding binding) {
                var label = new Label {
                    LineBreakMode = LineBreakMode.NoWrap,
                    FontSize = 12,
                    TextColor = valueColor,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center
                };
                Place(label, row, column);
                label.SetBinding(Label.TextProperty, binding);
                return label;
            }

            SubmitImage SubmitButton(int row, int column, int columnSpan, LayoutOptions horizontal, string source, string key) {
                var button = new SubmitImage {
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = horizontal,
                    WidthRequest = 100,
                    HeightRequest = 45
                };
                Place(button, row, column, 1, columnSpan);
                button.SetValue(SubmitImage.RegularSourceProperty, ImageSource.FromFile(source));
                button.LabelText = Translate(key);
                button.SetValue(SubmitImage.RegularScaleProperty, 1d);
                button.SetValue(SubmitImage.PressedScaleProperty, 0.9d);
                return button;
            }

            CloseWhenBackgroundIsClicked = false;
            HasKeyboardOffset = false;
            Animation = new ScaleAnimation {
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

            var outerGrid = new Grid {
                RowSpacing = 0,
                ColumnSpacing = 0,
                ColumnDefinitions = {
                    new ColumnDefinition { Width = Star(3) },
                    new ColumnDefinition { Width = Star(94) },
                    new ColumnDefinition { Width = Star(3) }
                },
                RowDefinitions = {
                    new RowDefinition { Height = Star(20) },
                    new RowDefinition { Height = Star(60) },
                    new RowDefinition { Height = Star(20) }
                }
            };
            RelativeLayout.SetHeightConstraint(outerGrid, Constraint.RelativeToParent(parent => parent.Height));
            RelativeLayout.SetWidthConstraint(outerGrid, Constraint.RelativeToParent(parent => parent.Width));

            var innerGrid = new Grid {
                ColumnSpacing = 0,
                RowSpacing = 0,
                Padding = new Thickness(0),
                ColumnDefinitions = {
                    new ColumnDefinition { Width = Star(2) },
                    new ColumnDefinition { Width = Star(46) },
                    new ColumnDefinition { Width = Star(20) },
                    new ColumnDefinition { Width = Star(30) },
                    new ColumnDefinition { Width = Star(2) }
                },
                RowDefinitions = {
                    new RowDefinition { Height = new GridLength(50) },
                    new RowDefinition { Height = Star(10) },
                    new RowDefinition { Height = Star(10) },
                    new RowDefinition { Height = Star(10) },
                    new RowDefinition { Height = Star(10) },
                    new RowDefinition { Height = Star(10) },
                    new RowDefinition { Height = Star(25) },
                    new RowDefinition { Height = Star(15) },
                    new RowDefinition { Height = Star(10) }
                }
            };
            Grid.SetRow(innerGrid, 1);
            Grid.SetColumn(innerGrid, 1);

            var background = new Image { Aspect = Aspect.Fill };
            Place(background, 0, 0, 9, 5);
            background.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.Icon_PopupBackground));
            innerGrid.Children.Add(background);

            var header = new Image { Aspect = Aspect.Fill };
            Place(header, 0, 0, 1, 5);
            header.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.Icon_PopupHeader));
            innerGrid.Children.Add(header);

            TournamentFeesLbl = new Label {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.Center,
                TextColor = Color.FromRgb(185, 185, 185),
                Text = Translate("TournamentFeesLbl"),
                FontSize = 17
            };
            Place(TournamentFeesLbl, 0, 1, 1, 3);
            innerGrid.Children.Add(TournamentFeesLbl);

            ImgClosePopup = new Image {
                WidthRequest = 40,
                HeightRequest = 40,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.StartAndExpand,
                Margin = new Thickness(5, 5, 5, 9)
            };
            Place(ImgClosePopup, 0, 3, 1, 2);
            ImgClosePopup.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.Icon_PopupPageClose));
            AddTap(ImgClosePopup, OnBtnClosePopup);
            innerGrid.Children.Add(ImgClosePopup);

            lblTbuyIn = new Label {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                TextColor = Color.White,
                Text = "Buy In",
                FontSize = 12
            };
            Place(lblTbuyIn, 1, 2);
            innerGrid.Children.Add(lblTbuyIn);

            lblTAvailable = new Label {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                TextColor = Color.White,
                Text = "Available",
                FontSize = 12
            };
            Place(lblTAvailable, 1, 3);
            innerGrid.Children.Add(lblTAvailable);

            PopupBG = new Image {
                Source = "TourneyRegistrationBG",
                Aspect = Aspect.Fill,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Place(PopupBG, 2, 1, 4, 3);
            innerGrid.Children.Add(PopupBG);

            PayCashBtn1 = RadioImage("RadioBtn1", 1, 2, OnPayCash);
            innerGrid.Children.Add(PayCashBtn1);
            PayCashBtn2 = RadioImage("RadioBtn2", 0, 2, OnPayCash);
            innerGrid.Children.Add(PayCashBtn2);
            LblPayCash = OptionLabel(2, "LblPayCash", OnPayCash);
            innerGrid.Children.Add(LblPayCash);
            innerGrid.Children.Add(ValueLabel(2, 2, new Binding("BuyIn")));
            innerGrid.Children.Add(ValueLabel(2, 3, new Binding("PlayerChipDisplay", source: App.objMainUserViewModel)));

            TourneyChipsBtn1 = RadioImage("RadioBtn1", 1, 3, OnPayTourneyChips);
            innerGrid.Children.Add(TourneyChipsBtn1);
            TourneyChipsBtn2 = RadioImage("RadioBtn2", 0, 3, OnPayTourneyChips);
            innerGrid.Children.Add(TourneyChipsBtn2);
            LblTournyChips = OptionLabel(3, "LblTournyChips", OnPayTourneyChips);
            innerGrid.Children.Add(LblTournyChips);
            innerGrid.Children.Add(ValueLabel(3, 2, new Binding("TourneyChips")));
            innerGrid.Children.Add(ValueLabel(3, 3, new Binding("PlayerTourneyChips", source: App.objMainUserViewModel)));

            VIPPointsBtn1 = RadioImage("RadioBtn1", 1, 4, OnPayVIPPoints);
            innerGrid.Children.Add(VIPPointsBtn1);
            VIPPointsBtn2 = RadioImage("RadioBtn2", 0, 4, OnPayVIPPoints);
            innerGrid.Children.Add(VIPPointsBtn2);
            LblVIPPoints = OptionLabel(4, "lblVIPPoints", OnPayVIPPoints);
            innerGrid.Children.Add(LblVIPPoints);
            innerGrid.Children.Add(ValueLabel(4, 2, new Binding("VipPoints")));
            innerGrid.Children.Add(ValueLabel(4, 3, new Binding("VIPChips", source: App.objMainUserViewModel)));

            UseTicketsBtn1 = RadioImage("RadioBtn1", 1, 5, OnUseTickets);
            innerGrid.Children.Add(UseTicketsBtn1);
            UseTicketsBtn2 = RadioImage("RadioBtn2", 0, 5, OnUseTickets);
            innerGrid.Children.Add(UseTicketsBtn2);
            LblUseTickets = OptionLabel(5, "LblUseTickets", OnUseTickets);
            innerGrid.Children.Add(LblUseTickets);

            PicketBtn = new BoxView {
                IsVisible = false,
                WidthRequest = 200,
                HeightRequest = 28,
                BackgroundColor = boxColor,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(10, 0, 15, 0)
            };
            Place(PicketBtn, 5, 2, 1, 2);
            AddTap(PicketBtn, OnTapSelectTicket);
            innerGrid.Children.Add(PicketBtn);

            LblTicketName = new Label();
            Place(LblTicketName, 5, 2, 1, 2);
            LblTicketName.SetDynamicResource(VisualElement.StyleProperty, "CommonLabelColor");
            LblTicketName.SetBinding(Label.TextProperty, new Binding("TicketName"));
            LblTicketName.FontSize = 12;
            LblTicketName.HorizontalOptions = LayoutOptions.StartAndExpand;
            LblTicketName.VerticalOptions = LayoutOptions.Center;
            LblTicketName.Margin = new Thickness(15, 2, 0, 0);
            AddTap(LblTicketName, OnTapSelectTicket);
            innerGrid.Children.Add(LblTicketName);

            IconSort = new Image {
                Source = "icon_sort",
                IsVisible = false,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 13,
                HeightRequest = 20,
                HorizontalOptions = LayoutOptions.End,
                Margin = new Thickness(-15, 0, 15, 0)
            };
            Place(IconSort, 5, 3);
            AddTap(IconSort, OnTapSelectTicket);
            innerGrid.Children.Add(IconSort);

            TicketPicker = new Picker {
                IsVisible = false,
                TextColor = optionLabelColor,
                Title = "Choose Ticket",
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(0, 0, 5, 0)
            };
            Place(TicketPicker, 3, 2, 3, 2);
            TicketPicker.SelectedIndexChanged += TicketPicker_SelectedIndexChanged;
            innerGrid.Children.Add(TicketPicker);

            BtnDeposit = SubmitButton(6, 1, 1, LayoutOptions.Start, "BtnBlank_3", "lblDeposit");
            BtnDeposit.Completed += OnBtnDepositClick;
            innerGrid.Children.Add(BtnDeposit);

            BtnCancel = SubmitButton(6, 1, 2, LayoutOptions.End, "Btn_Blank6", "LblCancel");
            BtnCancel.Completed += OnBtnCancel;
            innerGrid.Children.Add(BtnCancel);

            BtnOk = SubmitButton(6, 3, 1, LayoutOptions.End, "Btn_Blank6", "lblOK");
            BtnOk.Completed += OnOK;
            innerGrid.Children.Add(BtnOk);

            Bx_Note = new BoxView {
                WidthRequest = 127,
                HeightRequest = 50,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                BackgroundColor = boxColor
            };
            Place(Bx_Note, 7, 1, 1, 3);
            innerGrid.Children.Add(Bx_Note);

            LblAvailableTicket = new Label {
                TextColor = Color.FromRgb(255, 206, 0),
                FontSize = 12,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(5, 0, 5, 0)
            };
            Place(LblAvailableTicket, 7, 1, 1, 3);
            LblAvailableTicket.SetBinding(Label.TextProperty, new Binding("RegisterTicketNote"));
            innerGrid.Children.Add(LblAvailableTicket);

            outerGrid.Children.Add(innerGrid);

            var mainLayout = new RelativeLayout();
            ((System.Collections.Generic.ICollection<View>)mainLayout.Children).Add(outerGrid);
            Content = mainLayout;
        }
    }
}
