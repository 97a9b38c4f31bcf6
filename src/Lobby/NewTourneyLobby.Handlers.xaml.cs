/*
 * Runs a tournament lobby page: it loads tournaments through the view model, lets the user pick a
 * game tab, set filters, switch between a list and a card grid, and open a tournament's details.
 * Tab changes, closing the filter panel and Reset all end in LoadTourneyList, which awaits
 * vm.GetTourneyList and then SetDataToList passes vm.Items to whichever view is shown. FrameTourn
 * is an overlay shared by the filter panel and the side menus; a background tap closes the menu
 * and, if the filter panel is open, applies its choices and reloads. CreateTourneyCell builds a
 * card layout in code whose controls bind to item properties, many through converters taken from
 * application resources.
 */
using System;
using System.Linq;
using DLToolkit.Forms.Controls;
using MR.Gestures;
using RalriBex.Models;
using RalriBex.NativeControls;
using RalriBex.UtilityClasses;
using RalriBex.ViewModels.Lobby;
using RalriBex.Views.GlobalTournaments;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalriBex.Views.Lobby
{
    public partial class NewTourneyLobby : ContentPage, IDisposable
    {
        /// <summary>
        /// The page's controls, held as fields so the handlers below can show, hide and feed them.
        /// </summary>
        private NewTourneyLobby ContentPageLobby;
        private Grid MainGrid;
        private Image BtnAllGames;
        private Image BtnAllGames_Over;
        private Image BtnTexas;
        private Image BtnTexas_Over;
        private Image BtnOmaha;
        private Image BtnOmaha_Over;
        private Image BtnFilter;
        private ListView TourneyList;
        private FlowListView TourneyCards;
        private ActivityIndicator ActPageLoder;
        private BoxView FrameTourn;
        private Image ImgNoDataFound;
        private Menu.TourneyFilters TourneyFilterOption;
        private Menu.MenuOption MenuOption;
        private IPhone.IPhoneMenuOption IPhoneMenuOption;
        private NativeLabel lblGeastureLable;
        private Image IconSwipeDownGesture;

        /// <summary>
        /// One view model for the page's life; it is the binding context and the only source of
        /// Items for both the list and the cards.
        /// </summary>
        readonly TourneyLobbyViewModel vm = new TourneyLobbyViewModel();
        /// <summary>
        /// Set by Dispose(bool) so a repeated call does nothing.
        /// </summary>
        bool disposed;
        System.Runtime.InteropServices.SafeHandle handle = new Microsoft.Win32.SafeHandles.SafeFileHandle(IntPtr.Zero, false);

        private sealed partial class TourneyListItemTemplate
        {
            internal object[] parentValues;
        }

        public NewTourneyLobby()
        {
            // Setting the context first means the controls built by InitializeComponent inherit vm
            // as soon as they join the page.
            BindingContext = vm;
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                // Each appearance starts with the side menu and overlay closed, then fetches the
                // list again, so every appearance shows freshly loaded data.
                MenuOption_OnMenuClicked(false);
                LoadTourneyList();
            }
            catch (Exception ex)
            {
                // A failure is only logged; the page stays as it was.
                ModCommon.TraceLog("Error TourneyLobby-OnAppearing " + ex.Message);
            }
        }

        /// <summary>
        /// async void lets event handlers start a load without awaiting it; exceptions must be
        /// caught here, as an escaped one would not reach any caller.
        /// </summary>
        public async void LoadTourneyList()
        {
            try
            {
                // IsBusy stays true from before the fetch until the views have been given the
                // items.
                vm.IsBusy = true;
                await vm.GetTourneyList();
                SetDataToList();
                vm.IsBusy = false;
            }
            catch (Exception ex)
            {
                // Cleared on failure too, so the busy state does not stick after an error.
                vm.IsBusy = false;
                ModCommon.TraceLog("Error TourneyLobby-LoadTourneyList " + ex.Message);
            }
        }

        /// <summary>The list is bound to Items; the cards are given them while they are the view shown.</summary>
        void SetDataToList()
        {
            // Example: with the list shown, the cards get null; after a rotate makes the cards
            // visible, this call gives them vm.Items.
            TourneyCards.FlowItemsSource = TourneyCards.IsVisible ? vm.Items : null;
            // The no-data image follows the item count alone, whichever view is shown: zero items
            // shows it, one or more hides it.
            ImgNoDataFound.IsVisible = vm.Items.Count == 0;
        }

        /// <summary>
        /// Each tab passes a short code that SetGameTab compares against and stores in
        /// LobbyFilters.
        /// </summary>
        void OnAllTab_Tapped(object sender, EventArgs e) => SetGameTab("AT");
        void OnBtnTexasTab_Tapped(object sender, EventArgs e) => SetGameTab("TX");
        void OnBtnOmahaTab_Tapped(object sender, EventArgs e) => SetGameTab("OH");

        /// <summary>The chosen tab shows its "over" image, the others their plain one, and the list reloads.</summary>
        void SetGameTab(string GameType)
        {
            // Opacity picks which of each tab's two images shows; for "TX", Texas plain is 0 and
            // Texas over is 1, while All and Omaha get plain 1 and over 0. A code other than the
            // three leaves every tab plain.
            BtnAllGames.Opacity = GameType == "AT" ? 0 : 1;
            BtnAllGames_Over.Opacity = GameType == "AT" ? 1 : 0;
            BtnTexas.Opacity = GameType == "TX" ? 0 : 1;
            BtnTexas_Over.Opacity = GameType == "TX" ? 1 : 0;
            BtnOmaha.Opacity = GameType == "OH" ? 0 : 1;
            BtnOmaha_Over.Opacity = GameType == "OH" ? 1 : 0;
            // The code is stored before the reload starts.
            LobbyFilters.TourneyGameType = GameType;
            LoadTourneyList();
        }

        void OnBtnTourneyFilter_Tapped(object sender, EventArgs e)
        {
            // The filter icon switches to its "on" image and the overlay appears; both side menus
            // are hidden, so opening the filter closes whichever menu was open.
            BtnFilter.Source = "GameLobbyBtnFilterOn";
            TourneyFilterOption.IsVisible = true;
            FrameTourn.IsVisible = true;
            MenuOption.IsVisible = false;
            IPhoneMenuOption.IsVisible = false;
        }

        void CloseFilter()
        {
            // Only hides the panel and restores the icon; applying choices and reloading are left
            // to the callers.
            BtnFilter.Source = "GameLobbyBtnFilterOff";
            TourneyFilterOption.IsVisible = false;
            FrameTourn.IsVisible = false;
        }

        /// <summary>A background tap closes the open menu, or the filter panel, taking its choices.</summary>
        void OnImageBGTap(object sender, EventArgs args)
        {
            try
            {
                // Closing the menu also hides the overlay, and this runs even when no menu is
                // open.
                MenuOption_OnMenuClicked(false);
                // Only an open filter panel leads to applying and a refetch; a tap that merely
                // closes a menu causes no reload. Choices are applied before LoadTourneyList so
                // the fetch starts after they are taken.
                if (TourneyFilterOption.IsVisible)
                {
                    CloseFilter();
                    LobbyFilters.ApplyTourneyFilters();
                    LoadTourneyList();
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TourneyLobby-OnImageBGTap " + ex.Message);
            }
        }

        /// <summary>The panel's Reset has restored every tournament kind.</summary>
        void ItemClicked_Reset(object sender, EventArgs e)
        {
            // Unlike the background tap, no ApplyTourneyFilters call is made before this reload.
            CloseFilter();
            LoadTourneyList();
        }

        void Cell_Rotated(object sender, RotateEventArgs e)
        {
            // The rotate gesture is ignored while the filter panel is open.
            if (TourneyFilterOption.IsVisible)
                return;
            // The second line is derived from the first, so after every rotate exactly one of the
            // list and the cards is visible, whatever their state before.
            TourneyList.IsVisible = !TourneyList.IsVisible;
            TourneyCards.IsVisible = !TourneyList.IsVisible;
            // Hands the items to the view that just became visible.
            SetDataToList();
        }

        async void Handle_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                // An item of any other type gives null and the tap is ignored.
                var tournament = e.Item as TourneyListItem;
                // A details page is pushed only when no modal is open or the top modal is not a
                // TournamentGameDetails; a tap while a details page is already on top does
                // nothing.
                if (tournament != null && (Navigation.ModalStack.Count == 0 || Navigation.ModalStack.Last().GetType() != typeof(TournamentGameDetails)))
                    await Navigation.PushModalAsync(new TournamentGameDetails(tournament.TourID, true, tournament.IsPassword));
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TourneyLobby-Handle_ItemTapped " + ex.Message);
            }
        }

        /// <summary>The top bar's menu icon opens or closes the side menu.</summary>
        public void Menuoption()
        {
            // The open state is read from the menu this user type uses and negated: an open menu
            // closes and a closed one opens, the overlay following.
            MenuOption_OnMenuClicked(!(ModCommon.IsPlayMoneyUser ? IPhoneMenuOption.IsVisible : MenuOption.IsVisible));
        }

        void MenuOption_OnMenuClicked(bool IsClick)
        {
            // Play-money users get IPhoneMenuOption, others MenuOption; the menu not chosen is
            // left as it is.
            if (ModCommon.IsPlayMoneyUser)
                IPhoneMenuOption.IsVisible = IsClick;
            else
                MenuOption.IsVisible = IsClick;
            // The overlay is shown or hidden together with the menu.
            FrameTourn.IsVisible = IsClick;
        }

        ~NewTourneyLobby()
        {
            // The finalizer passes false, so only the flag is set and the handle is not touched.
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            // After an explicit Dispose the finalizer no longer runs.
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposed)
                return;
            // The handle is released only on the explicit Dispose path.
            if (disposing)
                handle.Dispose();
            disposed = true;
        }

        // Tourney Cell
        private View CreateTourneyCell()
        {
            // Row 0 is a 2-unit spacer and columns 0 and 3 are 3-unit margins; columns 1 and 2
            // split the rest evenly at 50* each. Rows total 2+75+30+25+25+22+25 = 204, plus 6 gaps
            // of 4 = 228 units tall.
            Grid TourneyGrid = new Grid
            {
                Padding = 0,
                RowSpacing = 4,
                ColumnSpacing = 0,
                RowDefinitions =
                {
                    new RowDefinition {Height = new GridLength(2, GridUnitType.Absolute)},
                    new RowDefinition {Height = new GridLength(75, GridUnitType.Absolute)},// Header
                    new RowDefinition {Height = new GridLength(30, GridUnitType.Absolute)},// Name
                    new RowDefinition {Height = new GridLength(25, GridUnitType.Absolute)},// Start time
                    new RowDefinition {Height = new GridLength(25, GridUnitType.Absolute)},// Players
                    new RowDefinition {Height = new GridLength(22, GridUnitType.Absolute)},// Signs
                    new RowDefinition {Height = new GridLength(25, GridUnitType.Absolute)} // Status
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition {  Width= new GridLength(3, GridUnitType.Absolute)},
                    new ColumnDefinition {  Width= new GridLength(50, GridUnitType.Star)},
                    new ColumnDefinition {  Width= new GridLength(50, GridUnitType.Star)},
                    new ColumnDefinition {  Width= new GridLength(3, GridUnitType.Absolute)},
                }
            };

            // Cell background
            var TourneyCellBackground = new RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView
            {
                BackgroundColor = Color.FromHex("#0C0C0C"),
                CornerRadius = 0,
                BorderColor = Color.FromHex("#181617"),
                BorderThickness = 1,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            // The background covers rows 1 to 6 and both content columns, leaving the spacer row
            // and side margins as a gap around each card.
            Grid.SetRow(TourneyCellBackground, 1);
            Grid.SetRowSpan(TourneyCellBackground, 6);
            Grid.SetColumn(TourneyCellBackground, 1);
            Grid.SetColumnSpan(TourneyCellBackground, 2);
            TourneyGrid.Children.Add(TourneyCellBackground);

            // Header image
            Image imgHeader = new Image
            {
                Aspect = Aspect.Fill,
                HeightRequest = 75,
                WidthRequest = 245,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            // The header source goes through the SetTourneyHeaderImage converter; every converter
            // here is looked up by key from application resources when the cell is built.
            imgHeader.SetBinding(Image.SourceProperty, new Binding("HeaderImageURL",
                converter: (IValueConverter)Application.Current.Resources["SetTourneyHeaderImage"]));
            Grid.SetRow(imgHeader, 1);
            Grid.SetColumn(imgHeader, 1);
            Grid.SetColumnSpan(imgHeader, 2);
            TourneyGrid.Children.Add(imgHeader);

            // Name
            Label NameLabel = new Label
            {
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center,
                FontSize = 20,
                Margin = new Thickness(7, 0, 0, 0)
            };
            // Name colour is derived from ColorCode through a converter rather than set directly.
            NameLabel.SetBinding(Label.TextColorProperty, new Binding("ColorCode",
                converter: (IValueConverter)Application.Current.Resources["TourneyNameColor"]));
            NameLabel.SetBinding(Label.TextProperty, "TourName");
            Grid.SetRow(NameLabel, 2);
            Grid.SetColumn(NameLabel, 1);
            Grid.SetColumnSpan(NameLabel, 2);
            TourneyGrid.Children.Add(NameLabel);

            // Start time
            Image StartIMG = new Image
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 15,
                HeightRequest = 15,
                Margin = new Thickness(5, 0, -5, 0)
            };
            // Path "." with a fixed source binds the shared clock image itself, so every card
            // shows the same image source.
            StartIMG.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.Image_Clock));
            // Icon and time text both bind IsSTT through StartTimeVisibility, so they show and
            // hide together.
            StartIMG.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsSTT",
                converter: (IValueConverter)Application.Current.Resources["StartTimeVisibility"]));
            Grid.SetRow(StartIMG, 3);
            Grid.SetColumn(StartIMG, 1);
            TourneyGrid.Children.Add(StartIMG);

            // The left margin of 28 clears the icon's 5 margin plus 15 width (20 units), leaving
            // an 8-unit gap before the text.
            Label StartTimeLabel = new Label
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(28, 0, 0, 0),
                TextColor = Color.White,
                FontSize = 12
            };
            // StartAndTime is shown through UTCTimeConverter, not as stored.
            StartTimeLabel.SetBinding(Label.TextProperty, new Binding("StartAndTime",
                converter: (IValueConverter)Application.Current.Resources["UTCTimeConverter"]));
            StartTimeLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsSTT",
                converter: (IValueConverter)Application.Current.Resources["StartTimeVisibility"]));
            Grid.SetRow(StartTimeLabel, 3);
            Grid.SetColumn(StartTimeLabel, 1);
            Grid.SetColumnSpan(StartTimeLabel, 2);
            TourneyGrid.Children.Add(StartTimeLabel);

            // Players
            Image PlayersIMG = new Image
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 15,
                HeightRequest = 15,
                Margin = new Thickness(5, 0, -5, 0)
            };
            // The players row has no visibility binding, so it appears on every card.
            PlayersIMG.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.Image_User1));
            Grid.SetRow(PlayersIMG, 4);
            Grid.SetColumn(PlayersIMG, 1);
            TourneyGrid.Children.Add(PlayersIMG);

            Label PlayersLabel = new Label
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                TextColor = Color.White,
                FontSize = 12,
                Margin = new Thickness(28, 2, 0, 0)
            };
            PlayersLabel.SetBinding(Label.TextProperty, "Players");
            Grid.SetRow(PlayersLabel, 4);
            Grid.SetColumn(PlayersLabel, 1);
            TourneyGrid.Children.Add(PlayersLabel);

            // Signs
            StackLayout SignsSL = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Margin = new Thickness(5, 0, 0, 2),
                Spacing = 3,
                HorizontalOptions = LayoutOptions.Start,
            };
            // The signs row spans both content columns, the card's full width.
            Grid.SetRow(SignsSL, 5);
            Grid.SetColumn(SignsSL, 1);
            Grid.SetColumnSpan(SignsSL, 2);

            // Badges sit in the stack in a fixed order; a hidden one takes no room, so visible
            // badges close up to the left.
            Image SngIMG = new Image
            {
                WidthRequest = 35,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
            };
            SngIMG.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.Image_SNG));
            // This badge binds IsSTT directly, without the StartTimeVisibility converter used by
            // the start-time row.
            SngIMG.SetBinding(VisualElement.IsVisibleProperty, "IsSTT");
            SignsSL.Children.Add(SngIMG);

            Image GameTypeIMG = new Image
            {
                WidthRequest = 35,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
            };
            // ShowGameType is used directly as the image source.
            GameTypeIMG.SetBinding(Image.SourceProperty, "ShowGameType");
            SignsSL.Children.Add(GameTypeIMG);

            // Looked up once and shared by the rebuy and add-on badges; the other badges bind
            // their properties with no converter.
            IValueConverter assignRImage = (IValueConverter)Application.Current.Resources["AssignRImage"];
            SignsSL.Children.Add(CreateSignImage(AnimationCLS.Image_TourneyR, "ReBuys", assignRImage));
            SignsSL.Children.Add(CreateSignImage(AnimationCLS.Image_TourneyA, "AddOns", assignRImage));
            SignsSL.Children.Add(CreateSignImage(AnimationCLS.Image_Fast, "IsFast"));
            SignsSL.Children.Add(CreateSignImage(AnimationCLS.Image_Turbo, "IsTourbo"));
            SignsSL.Children.Add(CreateSignImage(AnimationCLS.Image_Private, "IsPassword"));
            SignsSL.Children.Add(CreateSignImage(AnimationCLS.Image_Reentry, "IsReEntry"));
            SignsSL.Children.Add(CreateSignImage(AnimationCLS.Image_LateReg, "IsLateReg"));
            SignsSL.Children.Add(CreateSignImage(AnimationCLS.Image_Bounty, "IsBounty"));
            SignsSL.Children.Add(CreateSignImage(AnimationCLS.Image_DoubleUp, "IsDoubleUp"));

            TourneyGrid.Children.Add(SignsSL);

            // Status
            Label TourneyStatus = new Label
            {
                TextColor = Color.White,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Start,
                FontSize = 14,
                Margin = new Thickness(7, -5, 0, 5)
            };
            // The negative top margin pulls the status text up toward the badge row.
            TourneyStatus.SetBinding(Label.TextProperty, "Status");
            Grid.SetRow(TourneyStatus, 6);
            Grid.SetColumn(TourneyStatus, 1);
            Grid.SetColumnSpan(TourneyStatus, 2);
            TourneyGrid.Children.Add(TourneyStatus);
            return TourneyGrid;
        }

        /// <summary>
        /// Each badge is a 15 by 15 image showing the given shared source, with visibility bound to
        /// the named item property; a null converter binds that property's value as is.
        /// </summary>
        private static Image CreateSignImage(ImageSource source, string visibilityPath, IValueConverter converter = null)
        {
            Image sign = new Image
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 15,
                HeightRequest = 15
            };
            sign.SetBinding(Image.SourceProperty, new Binding(".", source: source));
            sign.SetBinding(VisualElement.IsVisibleProperty, new Binding(visibilityPath, converter: converter));
            return sign;
        }
    }
}
