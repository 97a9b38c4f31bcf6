/*
 * Builds its own layout in code and reloads the tournament through the view model on every
 * appearance. Details keeps the last successful result, and register and table taps use it. The
 * register, unregister and bounty buttons each open a popup kept in a field, so a tap while that
 * popup's IsPageOpen is true pushes nothing. The registration and unregistration popups call
 * LoadDetails back through TournyRegisterCommand. Password-protected tournaments reach
 * registration only through PasswordProtectedPanel. Back pops the page and then Dispose detaches
 * those callbacks and empties the lists.
 */
using System;
using System.Threading.Tasks;
using RalriBex.Models;
using RalriBex.UtilityClasses;
using RalriBex.ViewModels.Lobby;
using RalriBex.ViewModels.Tournament;
using RalriBex.Views.ActionButton;
using RalriBex.Views.CocossharpGameTable.POPUPPAGES;
using RalriBex.Views.Lobby;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace RalriBex.Views.GlobalTournaments
{
    /// <summary>A tournament's details: its players, tables and prizes, and the ways to register, unregister and read its bounty.</summary>
    public partial class TournamentGameDetails
    {
        readonly TournamentViewModel tvm;
        readonly bool IsModal;
        readonly bool IsPassword;
        public TournamentDetails Details;

        TournamentRegistration objRegistration;
        UnregisterTournament objUnregister;
        BountyTournamentInfo objBountyInfo;

        Label LblTourName, LblStatus, LblStartTime, LblBuyIn, LblPrizePool;
        Image ImgBack;
        SubmitImage BtnRegister, BtnUnregister, BtnBountyInfo;
        ListView PlayersList, TablesList, PrizesList;

        /// <summary>IsModal: the page was pushed as a modal page; IsPassword: the tournament is password protected.</summary>
        public TournamentGameDetails(object TourID, bool IsModal, bool IsPassword)
        {
            // Convert.ToInt32 throws on text that is not a number, and gives 0 for null.
            tvm = new TournamentViewModel(Convert.ToInt32(TourID));
            this.IsModal = IsModal;
            this.IsPassword = IsPassword;
            // Must run before OnAppearing, because LoadDetails writes into the controls created
            // here.
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Runs on every appearance, so returning to the page refreshes it.
            LoadDetails();
        }

        /// <summary>Fetches the tournament again and shows it; also run when a registration popup reports back.</summary>
        public async void LoadDetails()
        {
            try
            {
                TournamentDetails details = await tvm.GetTournamentDetails(tvm.TourID);
                // A null result keeps both the old display and the old Details.
                if (details == null)
                    return;
                Details = details;
                TournamentInfo info = details.Tournament;
                LblTourName.Text = info.TourName;
                LblStatus.Text = "Status : " + info.Status;
                LblStartTime.Text = "Start : " + info.StartTime;
                LblBuyIn.Text = "Buy In : " + info.BuyIn;
                LblPrizePool.Text = "Prize Pool : " + info.PrizePool;
                // The button starts hidden and is shown only for bounty tournaments.
                BtnBountyInfo.IsVisible = info.IsBounty;
                PlayersList.ItemsSource = details.Players;
                TablesList.ItemsSource = details.Tables;
                PrizesList.ItemsSource = details.Prizes;
            }
            catch (Exception ex)
            {
                // Errors are only logged, and the labels keep their earlier values.
                ModCommon.TraceLog("Error TournamentGameDetails-LoadDetails " + ex.Message);
            }
        }

        async void OnRegisterClick(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {
                // Register does nothing until one load has succeeded.
                if (Details == null)
                    return;
                // A tournament with a password asks for it first, as a protected table does.
                if (!IsPassword)
                {
                    await OpenRegistration(true);
                }
                else
                {
                    var objPassword = new PasswordProtectedPanel(Details.Tournament);
                    // The panel calls OpenRegistration with whether the password was accepted.
                    objPassword.ProtectedTableCommand += OpenRegistration;
                    await PopupNavigation.Instance.PushAsync(objPassword);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TournamentGameDetails-OnRegisterClick " + ex.Message);
            }
        }

        async Task OpenRegistration(bool IsPasswordOK)
        {
            // A rejected password, or a registration popup still marked open, returns without
            // pushing another.
            if (!IsPasswordOK || (objRegistration != null && objRegistration.IsPageOpen))
                return;
            objRegistration = new TournamentRegistration { tournamentInfo = Details.Tournament, IsPageOpen = true };
            // Each new popup gets its own subscription. Dispose detaches only the one held in
            // objRegistration.
            objRegistration.TournyRegisterCommand += LoadDetails;
            await PopupNavigation.Instance.PushAsync(objRegistration);
        }

        async void OnUnregisterClick(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {
                if (objUnregister != null && objUnregister.IsPageOpen)
                    return;
                // Needs only the tournament id, so unlike Register it works before Details has
                // loaded.
                objUnregister = new UnregisterTournament(tvm.TourID) { IsPageOpen = true };
                objUnregister.TournyRegisterCommand += LoadDetails;
                await PopupNavigation.Instance.PushAsync(objUnregister);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TournamentGameDetails-OnUnregisterClick " + ex.Message);
            }
        }

        async void OnBountyInfoClick(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {
                if (objBountyInfo != null && objBountyInfo.IsPageOpen)
                    return;
                objBountyInfo = new BountyTournamentInfo(tvm.TourID) { IsPageOpen = true };
                // This popup has no refresh callback, so the page is not reloaded by it.
                await PopupNavigation.Instance.PushAsync(objBountyInfo);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TournamentGameDetails-OnBountyInfoClick " + ex.Message);
            }
        }

        /// <summary>A tapped table of the tournament opens to watch and joins the watcher list of the Active Tables page.</summary>
        void OnTableTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                // Before a successful load Details is null. The exception from that is caught and
                // logged.
                TournamentInfo info = Details.Tournament;
                // Writes the table id onto the TournamentInfo held in Details, and that same
                // object is sent below.
                info.tableid = Convert.ToInt32(((TourneyTable)e.Item).TableID);
                MessagingCenter.Send((App)Application.Current, "AddTourneyWatcherTables", info);
                ModCommon.ImplemultiTable.NotifyMultiGameTableControl(new GameLobbyViewModel.ActiveTableTabModel { Tournamentid = info.Tournamentid, tableid = info.tableid, DisplayTournamentName = info.TourName, IsWatcher = true });
                // The game table is asked to show only when it isn't already open.
                if (!ModCommon.IsGameTableOpen)
                    MessagingCenter.Send((App)Application.Current, "ShowTableGameTable", true);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TournamentGameDetails-OnTableTapped " + ex.Message);
            }
        }

        async void OnBackTapped(object sender, EventArgs args)
        {
            try
            {
                // IsModal picks the pop that matches how the page was pushed.
                if (IsModal)
                    await Navigation.PopModalAsync();
                else
                    await Navigation.PopAsync();
                // Runs only after the pop completes; if the pop throws, it is skipped.
                Dispose();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TournamentGameDetails-OnBackTapped " + ex.Message);
            }
        }

        /// <summary>Lets go of the lists and of the popups' refresh callbacks.</summary>
        public void Dispose()
        {
            // The null checks cover popups that were never opened.
            if (objRegistration != null)
                objRegistration.TournyRegisterCommand -= LoadDetails;
            if (objUnregister != null)
                objUnregister.TournyRegisterCommand -= LoadDetails;
            PlayersList.ItemsSource = null;
            TablesList.ItemsSource = null;
            PrizesList.ItemsSource = null;
            // With Details null, Register returns early until another load succeeds.
            Details = null;
        }

        /// <summary>Builds the page: title bar, tournament figures, the three buttons, then the players, tables and prizes.</summary>
        private void InitializeComponent()
        {
            Label TextLabel(double fontSize) => new Label { TextColor = Color.White, FontSize = fontSize, VerticalTextAlignment = TextAlignment.Center };

            SubmitImage Button(string text, TouchEffect.Delegates.TouchViewCompletedHandler completed)
            {
                var button = new SubmitImage { RegularSource = "BtnBlank", LabelText = text, HeightRequest = 40, HorizontalOptions = LayoutOptions.FillAndExpand };
                button.Completed += completed;
                return button;
            }

            ListView List(DataTemplate template) => new ListView
            {
                ItemTemplate = template,
                HasUnevenRows = true,
                BackgroundColor = Color.Transparent,
                SeparatorVisibility = SeparatorVisibility.None,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            BackgroundColor = Color.FromHex("#151515");

            ImgBack = new Image { Source = "IconBack", WidthRequest = 30, HeightRequest = 30, HorizontalOptions = LayoutOptions.Start };
            var backTap = new TapGestureRecognizer();
            backTap.Tapped += OnBackTapped;
            ImgBack.GestureRecognizers.Add(backTap);
            LblTourName = TextLabel(18);
            LblTourName.HorizontalOptions = LayoutOptions.CenterAndExpand;

            LblStatus = TextLabel(13);
            LblStartTime = TextLabel(13);
            LblBuyIn = TextLabel(13);
            LblPrizePool = TextLabel(13);

            BtnRegister = Button("Register", OnRegisterClick);
            BtnUnregister = Button("Unregister", OnUnregisterClick);
            BtnBountyInfo = Button("Bounty", OnBountyInfoClick);
            BtnBountyInfo.IsVisible = false;

            PlayersList = List(new DataTemplate(new PlayerRowTemplate(this).LoadDataTemplate));
            TablesList = List(new DataTemplate(CreateTableCell));
            TablesList.ItemTapped += OnTableTapped;
            PrizesList = List(new DataTemplate(() =>
            {
                var place = TextLabel(14);
                place.SetBinding(Label.TextProperty, "Place");
                var prize = TextLabel(14);
                prize.HorizontalOptions = LayoutOptions.EndAndExpand;
                prize.SetBinding(Label.TextProperty, "Prize");
                return new ViewCell { View = new StackLayout { Orientation = StackOrientation.Horizontal, Padding = new Thickness(10, 4), Children = { place, prize } } };
            }));

            Label Heading(string text)
            {
                var heading = TextLabel(15);
                heading.Text = text;
                heading.TextColor = Color.FromHex("#FFCE00");
                return heading;
            }

            Content = new StackLayout
            {
                Padding = new Thickness(8),
                Children =
                {
                    new StackLayout { Orientation = StackOrientation.Horizontal, Children = { ImgBack, LblTourName } },
                    LblStatus, LblStartTime, LblBuyIn, LblPrizePool,
                    new StackLayout { Orientation = StackOrientation.Horizontal, Children = { BtnRegister, BtnUnregister, BtnBountyInfo } },
                    Heading("Players"), PlayersList,
                    Heading("Tables"), TablesList,
                    Heading("Prizes"), PrizesList
                }
            };
        }
    }
}
