/*
 * UI tests drive the app through AppHarness. Each one logs in, walks from the tournament lobby to
 * a tournament's details page and its popups, then taps controls on the UI thread. It then checks
 * the requests the fake server received, the toasts PhoneHost recorded, and what the popup and
 * modal stacks hold. The helpers chain in a fixed order: LogIn empties the popup stack, FromLobby
 * opens the details page through Details, and Register opens the registration popup. Started
 * instead opens cash tables and pushes started-tournament messages. ModCommon.RunningTourneyList
 * is the state the tests share, and the constructor clears it.
 */
using System.Collections;
using System.Linq;
using RalriBex.Models;
using RalriBex.UtilityClasses;
using RalriBex.ViewModels.Tournament;
using RalriBex.Views.ActionButton;
using RalriBex.Views.Cashier;
using RalriBex.Views.GameTables;
using RalriBex.Views.GlobalTournaments;
using RalriBex.Views.Lobby;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xunit;
using static RalriBex.Tests.AppHarness;
using PhoneHost = Phone.Phone;

namespace RalriBex.Tests
{
    /// <summary>
    /// xUnit creates a new instance for every Fact, so the constructor's clearing of the
    /// started-tournament list runs before each test rather than once.
    /// </summary>
    public class TournamentTests
    {
        /// <summary>
        /// The address every expected REGISTERPLAYER line carries in its third tab-separated field.
        /// </summary>
        const string Email = "player@ralribex.test";

        // The started tournaments are app-wide state; each test starts as a fresh app would.
        public TournamentTests() => ModCommon.RunningTourneyList.Clear();

        static string Line(int tourId, string ticket, string mode) =>
            "REGISTERPLAYER\t" + tourId + "\t" + Email + "\t" + ticket + "\tR\t" + ModCommon.MyIPAddress + "\t" + mode + "\t" + ModCommon.CurrentDevice;

        /// <summary>
        /// Counts received requests by prefix, so tests can assert that nothing was sent (0) or
        /// count repeated refreshes.
        /// </summary>
        static int Received(AppHarness app, string start) => app.Server.Received.Count(r => r.StartsWith(start));

        /// <summary>
        /// ItemsSource is a non-generic IEnumerable, so it is cast and copied to an array for
        /// indexing and counting. A null source makes Cast throw, which is why callers first wait
        /// for ItemsSource to be set.
        /// </summary>
        static object[] Items(ListView list) => ((IEnumerable)list.ItemsSource).Cast<object>().ToArray();

        /// <summary>Logs in (the notifications shown after login closed) and waits until no popup is left.</summary>
        static void LogIn(AppHarness app)
        {
            app.Login();
            // Later checks read TopPopup, so any notification popup left over from login would be
            // mistaken for the popup under test.
            Assert.True(WaitUntil(() => !PopupNavigation.Instance.PopupStack.Any()));
        }

        static TournamentGameDetails Details(int tourId)
        {
            // Only the top modal page is checked, and Details is null-guarded because the page
            // appears before its tournament data loads. The wait ends once the data's tour id
            // matches.
            Assert.True(WaitUntil(() => Application.Current.MainPage.Navigation.ModalStack.LastOrDefault() is TournamentGameDetails d && d.Details?.Tournament.Tournamentid == tourId));
            return Ui(() => (TournamentGameDetails)Application.Current.MainPage.Navigation.ModalStack.Last());
        }

        /// <summary>Logs in, goes to the tournament lobby and taps the tournament there.</summary>
        static TournamentGameDetails FromLobby(AppHarness app, int tourId)
        {
            LogIn(app);
            // Reads of app UI objects go through Ui, so they run on the UI thread.
            var main = Ui(() => (MainTabPage)Application.Current.MainPage);
            // Child index 2 of the main tab page is the tournament lobby. The assignment both
            // switches the tab and yields that page for the cast.
            var lobby = Ui(() => (NewTourneyLobby)(main.CurrentPage = main.Children[2]));
            var list = Field<ListView>(lobby, "TourneyList");
            // The lobby fills its list asynchronously, so the tap waits until the wanted tour id
            // is present.
            Assert.True(WaitUntil(() => list.ItemsSource != null && Items(list).Cast<TourneyListItem>().Any(t => t.TourID == tourId)));
            // The tap is raised at the row index FindIndex found for the tour id, with no cell
            // passed.
            Ui(() => list.NotifyRowTapped(Items(list).Cast<TourneyListItem>().ToList().FindIndex(t => t.TourID == tourId), null));
            return Details(tourId);
        }

        /// <summary>Taps Register and waits until the popup has the player's status and tickets.</summary>
        static TournamentRegistration Register(TournamentGameDetails details)
        {
            Touch(Field<SubmitImage>(details, "BtnRegister"));
            Assert.True(WaitUntil(() => TopPopup is TournamentRegistration));
            var popup = (TournamentRegistration)TopPopup;
            var tvm = Field<TournamentViewModel>(popup, "tvm");
            // The view model loads the player's status and, only for tournaments whose
            // AcceptTicket is "Y", the ticket list. For other tournaments the wait does not
            // require tickets, which would never arrive.
            Assert.True(WaitUntil(() => tvm.playerRegStatus != null && (popup.tournamentInfo.AcceptTicket != "Y" || tvm.tourTickets != null)));
            return popup;
        }

        /// <summary>
        /// Tournament 501 checks the formatted labels ("Prize Pool : 100,000.00") and the second
        /// prize row. The bounty button is hidden for a tournament without a bounty. No app errors
        /// may be recorded.
        /// </summary>
        [Fact]
        public void A_tournament_opened_from_the_lobby_shows_its_players_tables_and_prizes()
        {
            using var app = new AppHarness();
            var details = FromLobby(app, 501);

            Assert.Equal("Sunday Million", Ui(() => Field<Label>(details, "LblTourName").Text));
            Assert.Equal("Prize Pool : 100,000.00", Ui(() => Field<Label>(details, "LblPrizePool").Text));
            Assert.Equal(new[] { "Ace", "Maverick" }, Ui(() => Items(Field<ListView>(details, "PlayersList")).Cast<TourneyPlayer>().Select(p => p.Players)));
            Assert.Equal(new[] { "31", "32" }, Ui(() => Items(Field<ListView>(details, "TablesList")).Cast<TourneyTable>().Select(t => t.TableID)));
            Assert.Equal("30,000.00", Ui(() => ((TourneyPrize)Items(Field<ListView>(details, "PrizesList"))[1]).Prize));
            Assert.False(Ui(() => Field<SubmitImage>(details, "BtnBountyInfo").IsVisible));
            Assert.Empty(PhoneHost.Errors);
        }

        /// <summary>
        /// The first registration pays with the ticket preselected when the popup opens (T-7781,
        /// mode TK). Three more go through cash, tournament chips and VIP points with an empty
        /// ticket field, giving four registrations in all.
        /// </summary>
        [Fact]
        public void Registering_sends_the_line_of_each_payment_way_then_asks_for_the_balance()
        {
            using var app = new AppHarness();
            var details = FromLobby(app, 501);

            // The player's ticket is chosen when the popup opens.
            Touch(Field<SubmitImage>(Register(details), "BtnOk"));
            Assert.True(app.Server.WaitFor(r => r == Line(501, "T-7781", "TK")));

            // Each pair is the label tapped to choose a payment way and the mode code expected in
            // the register line.
            foreach (var (option, mode) in new[] { ("LblPayCash", "RM"), ("LblTournyChips", "TC"), ("LblVIPPoints", "VP") })
            {
                var popup = Register(details);
                Tap(Field<Label>(popup, option));
                Touch(Field<SubmitImage>(popup, "BtnOk"));
                Assert.True(app.Server.WaitFor(r => r == Line(501, "", mode)));
            }
            // Each of the four registrations is followed by one CREDITINFO request.
            Assert.True(WaitUntil(() => !PopupNavigation.Instance.PopupStack.Any() && Received(app, "CREDITINFO") == 4));
            // Each registration refreshes the details.
            Assert.True(WaitUntil(() => Received(app, "POST /api/GetTournamentDetails") == 5));
        }

        /// <summary>
        /// Freeroll 503 sends ticket FREEROLLTICKET with mode O. Only the chips image shows as
        /// chosen, with opacity 1 against 0 for VIP points.
        /// </summary>
        [Fact]
        public void A_freeroll_registers_without_payment_and_shows_one_way_chosen()
        {
            using var app = new AppHarness();
            var popup = Register(FromLobby(app, 503));
            // Opacity values are read together as {chips, VIP} and compared in that order.
            Assert.Equal(new[] { 1d, 0d }, Ui(() => new[] { Field<Image>(popup, "TourneyChipsBtn2").Opacity, Field<Image>(popup, "VIPPointsBtn2").Opacity }));
            Touch(Field<SubmitImage>(popup, "BtnOk"));

            Assert.True(app.Server.WaitFor(r => r == Line(503, "FREEROLLTICKET", "O")));
            Assert.True(app.Server.WaitFor(r => r == "CREDITINFO"));
        }

        /// <summary>
        /// Tournament 504 shows a password panel before registration. A wrong password keeps the
        /// panel on top, toasts an error and clears the entry.
        /// </summary>
        [Fact]
        public void A_tournament_with_a_password_registers_once_it_is_given()
        {
            using var app = new AppHarness();
            var details = FromLobby(app, 504);

            Touch(Field<SubmitImage>(details, "BtnRegister"));
            Assert.True(WaitUntil(() => TopPopup is PasswordProtectedPanel));
            var panel = TopPopup;
            Ui(() => Field<Entry>(panel, "Password").Text = "nope");
            Touch(Field<SubmitImage>(panel, "ImgOK"));
            Assert.True(WaitUntil(() => PhoneHost.ShownOf("TOAST").Contains("Invalid Password !!!") && Field<Entry>(panel, "Password").Text == ""));
            Assert.Same(panel, TopPopup);
            Ui(() => Field<Entry>(panel, "Password").Text = "bounty");
            Touch(Field<SubmitImage>(panel, "ImgOK"));
            // The correct password is checked by a JSON POST carrying the tour id and password.
            // Only after that does the registration popup open.
            Assert.True(app.Server.WaitFor(r => r == "POST /api/CheckPassword {\"TourID\":504,\"Password\":\"bounty\"}"));
            Assert.True(WaitUntil(() => TopPopup is TournamentRegistration r && Field<TournamentViewModel>(r, "tvm").playerRegStatus != null));

            Touch(Field<SubmitImage>(TopPopup, "BtnOk"));
            // With no payment way tapped, this registration goes out as RM with an empty ticket.
            Assert.True(app.Server.WaitFor(r => r == Line(504, "", "RM")));
        }

        /// <summary>
        /// Tournament 505 shows the balance message in the ticket label rather than a
        /// missing-ticket text. OK then toasts, keeps the popup and sends no register line.
        /// </summary>
        [Fact]
        public void Too_small_a_balance_says_so_and_not_that_a_ticket_is_missing()
        {
            using var app = new AppHarness();
            var popup = Register(FromLobby(app, 505));
            Assert.Equal("Not enough balance to register.", Ui(() => Field<Label>(popup, "LblAvailableTicket").Text));

            Touch(Field<SubmitImage>(popup, "BtnOk"));

            Assert.Contains("Not Enough Balance to register", PhoneHost.ShownOf("TOAST"));
            Assert.Same(popup, TopPopup);
            Assert.Equal(0, Received(app, "REGISTERPLAYER"));
        }

        /// <summary>
        /// Tournament 506 has no ticket for the player, so choosing tickets as the payment way is
        /// refused before anything is sent.
        /// </summary>
        [Fact]
        public void Paying_with_a_ticket_the_player_does_not_have_is_refused()
        {
            using var app = new AppHarness();
            var popup = Register(FromLobby(app, 506));
            Assert.Equal("No Ticket Found", Ui(() => Field<Label>(popup, "LblTicketName").Text));

            Tap(Field<Label>(popup, "LblUseTickets"));
            Touch(Field<SubmitImage>(popup, "BtnOk"));

            Assert.Contains("You don't have any ticket for this tournament", PhoneHost.ShownOf("TOAST"));
            Assert.Equal(0, Received(app, "REGISTERPLAYER"));
        }

        /// <summary>
        /// Tournament 502 reports the player as registered already, so OK only toasts.
        /// </summary>
        [Fact]
        public void A_player_already_registered_is_told_so()
        {
            using var app = new AppHarness();
            Touch(Field<SubmitImage>(Register(FromLobby(app, 502)), "BtnOk"));

            Assert.Contains("You are already Registered for this tournament", PhoneHost.ShownOf("TOAST"));
            Assert.Equal(0, Received(app, "REGISTERPLAYER"));
        }

        /// <summary>
        /// The picker stays hidden until the ticket label is tapped. Choosing index 1 writes "id |
        /// name" into the label, hides the picker and makes T-7790 the ticket registered.
        /// </summary>
        [Fact]
        public void A_ticket_picked_from_the_picker_is_the_one_registered()
        {
            using var app = new AppHarness();
            var popup = Register(FromLobby(app, 501));
            var picker = Field<Picker>(popup, "TicketPicker");

            Tap(Field<Label>(popup, "LblTicketName"));
            Assert.True(Ui(() => picker.IsVisible));
            Ui(() => picker.SelectedIndex = 1);

            Assert.Equal("T-7790 | Weekly", Ui(() => Field<Label>(popup, "LblTicketName").Text));
            Assert.False(Ui(() => picker.IsVisible));
            Touch(Field<SubmitImage>(popup, "BtnOk"));
            Assert.True(app.Server.WaitFor(r => r == Line(501, "T-7790", "TK")));
        }

        /// <summary>
        /// Confirming the unregister popup sends the tab-separated UNREGISTERPLAYER line and then
        /// CREDITINFO. The details count reaches 2: one fetch when the page opened and one refresh.
        /// </summary>
        [Fact]
        public void Unregistering_tells_the_server_and_refreshes_the_details()
        {
            using var app = new AppHarness();
            var details = FromLobby(app, 501);

            Touch(Field<SubmitImage>(details, "BtnUnregister"));
            Assert.True(WaitUntil(() => TopPopup is UnregisterTournament));
            Tap(Field<Label>(TopPopup, "lblBtnConfirm"));

            Assert.True(app.Server.WaitFor(r => r == "UNREGISTERPLAYER\t501\tM"));
            Assert.True(app.Server.WaitFor(r => r == "CREDITINFO"));
            Assert.True(WaitUntil(() => !PopupNavigation.Instance.PopupStack.Any() && Received(app, "POST /api/GetTournamentDetails") == 2));
        }

        /// <summary>Opens the bounty info from the details page and waits for the server's figures.</summary>
        static BountyTournamentInfo Bounty(TournamentGameDetails details)
        {
            Touch(Field<SubmitImage>(details, "BtnBountyInfo"));
            // The type label stays null until the server's bounty data arrives, so a non-null text
            // marks the popup as filled.
            Assert.True(WaitUntil(() => TopPopup is BountyTournamentInfo b && Field<Label>(b, "LblBountyTypeTxt").Text != null));
            return (BountyTournamentInfo)TopPopup;
        }

        /// <summary>
        /// For knockout tournament 504 the popup shows the pool (225.00) and hides the per-player
        /// row. Its OK button empties the popup stack.
        /// </summary>
        [Fact]
        public void A_knockout_bounty_shows_the_pool()
        {
            using var app = new AppHarness();
            var bounty = Bounty(FromLobby(app, 504));

            Assert.Equal("225.00", Ui(() => Field<Label>(bounty, "LblBountyPoolTxt").Text));
            Assert.True(Ui(() => Field<Label>(bounty, "LblBountyPool").IsVisible && !Field<Label>(bounty, "LblBountyPlayer").IsVisible));
            Touch(Field<SubmitImage>(bounty, "lblOK"));
            Assert.True(WaitUntil(() => !PopupNavigation.Instance.PopupStack.Any()));
        }

        /// <summary>
        /// Tournament 505's bounty kind shows the per-player amount (100.00) instead of the pool.
        /// </summary>
        [Fact]
        public void Another_bounty_kind_shows_the_bounty_per_player()
        {
            using var app = new AppHarness();
            var bounty = Bounty(FromLobby(app, 505));

            Assert.Equal("100.00", Ui(() => Field<Label>(bounty, "LblBountyPlayerTxt").Text));
            Assert.True(Ui(() => Field<Label>(bounty, "LblBountyPlayerTxt").IsVisible && !Field<Label>(bounty, "LblBountyPoolTxt").IsVisible));
        }

        /// <summary>
        /// Deposit closes the registration popup and opens the cashier modally on its deposit view.
        /// Its back image then returns to the details page underneath.
        /// </summary>
        [Fact]
        public void Deposit_from_the_registration_opens_the_cashier_on_its_deposit_tab()
        {
            using var app = new AppHarness();
            var popup = Register(FromLobby(app, 501));

            Touch(Field<SubmitImage>(popup, "BtnDeposit"));

            Assert.True(WaitUntil(() => Application.Current.MainPage.Navigation.ModalStack.LastOrDefault() is CashierHomePage c && Field<View>(c, "DepositMoney").IsVisible));
            Assert.True(WaitUntil(() => !PopupNavigation.Instance.PopupStack.Any()));
            // Opened from the registration, the cashier has a back button that closes it.
            var cashier = Ui(() => (CashierHomePage)Application.Current.MainPage.Navigation.ModalStack.Last());
            Assert.True(Ui(() => Field<Image>(cashier, "ImgBack").IsVisible));
            Tap(Field<Image>(cashier, "ImgBack"));
            Assert.True(WaitUntil(() => Application.Current.MainPage.Navigation.ModalStack.LastOrDefault() is TournamentGameDetails));
        }

        /// <summary>Logs in, opens the cash tables named (the last stays shown) and has the server report two of the player's tournaments as started.</summary>
        static AutoPopupTournament Started(AppHarness app, params string[] tables)
        {
            LogIn(app);
            foreach (var name in tables)
            {
                // Every table after the first is preceded by Back, which closes the table then
                // shown. The earlier tables stay in ModCommon.ActiveGameList, as the limit test
                // expects.
                if (name != tables[0])
                    PhoneHost.Back();
                Assert.True(WaitUntil(GameTableTests.NoModal));
                GameTableTests.OpenFromLobby(name);
            }
            // Each pushed message carries tour id, name and game-type image separated by tabs. Two
            // are pushed so the popup lists two tournaments.
            app.Server.Push("TOURNEYSTARTED\t601\tSunday Major\tGameTypeTexas.png");
            app.Server.Push("TOURNEYSTARTED\t602\tDaily Omaha\tGameTypeOmaha.png");
            // The wait covers both the popup and the shared list, since the list may fill after
            // the popup shows.
            Assert.True(WaitUntil(() => TopPopup is AutoPopupTournament && ModCommon.RunningTourneyList.Count == 2));
            return (AutoPopupTournament)TopPopup;
        }

        /// <summary>
        /// Joining with nothing ticked only toasts. Tapping row 1 twice toggles it back off, so
        /// just 601 is joined.
        /// </summary>
        [Fact]
        public void Started_tournaments_are_offered_and_the_ticked_ones_joined()
        {
            using var app = new AppHarness();
            var popup = Started(app);
            var list = Field<ListView>(popup, "ActiveTourneyList");
            Assert.Equal(2, Ui(() => Items(list).Length));

            Touch(Field<SubmitImage>(popup, "ImgJoin"));
            Assert.Contains("Please select tournament to join!", PhoneHost.ShownOf("TOAST"));

            Ui(() => list.NotifyRowTapped(0, null));
            Ui(() => list.NotifyRowTapped(1, null));
            Ui(() => list.NotifyRowTapped(1, null));
            Assert.Equal(new[] { "Tourney_TickOn", "Tourney_TickOff" }, Ui(() => ModCommon.RunningTourneyList.Select(t => t.TournamentCheckBoxImage).ToArray()));

            Touch(Field<SubmitImage>(popup, "ImgJoin"));
            // Running-tourney data is requested for 601 alone. The table it opens has id "601-41",
            // and afterwards the popup closes and the started list is emptied.
            Assert.True(app.Server.WaitFor(r => r.StartsWith("POST /api/GetRunningTourneyData {\"TourID\":\"601\"")));
            Assert.True(WaitUntil(() => Application.Current.MainPage.Navigation.ModalStack.LastOrDefault() is GameTable t && t.TableId == "601-41"));
            Assert.True(WaitUntil(() => !PopupNavigation.Instance.PopupStack.Any()));
            Assert.Empty(ModCommon.RunningTourneyList);
            Assert.Equal(0, Received(app, "POST /api/GetRunningTourneyData {\"TourID\":\"602\""));
        }

        /// <summary>
        /// The limit is four tables, with three cash tables already open. Ticking both tournaments
        /// makes five, so Join toasts and the popup stays; unticking one makes four, which is
        /// allowed.
        /// </summary>
        [Fact]
        public void Joining_may_fill_the_open_table_limit_but_not_pass_it_and_replaces_the_shown_table()
        {
            using var app = new AppHarness();
            var popup = Started(app, "Tokyo", "Paris", "Lima");
            var list = Field<ListView>(popup, "ActiveTourneyList");

            Ui(() => list.NotifyRowTapped(0, null));
            Ui(() => list.NotifyRowTapped(1, null));
            Touch(Field<SubmitImage>(popup, "ImgJoin"));
            Assert.Contains("You can play 4 tables at a time!!!", PhoneHost.ShownOf("TOAST"));
            Assert.Same(popup, TopPopup);

            Ui(() => list.NotifyRowTapped(1, null));
            Touch(Field<SubmitImage>(popup, "ImgJoin"));
            Assert.True(WaitUntil(() => Application.Current.MainPage.Navigation.ModalStack.LastOrDefault() is GameTable t && t.TableId == "601-41"));
            // The joined table replaces the shown table (Lima) instead of stacking on it, leaving
            // a single modal page.
            Assert.Single(Ui(() => Application.Current.MainPage.Navigation.ModalStack));
            // All four open tables remain listed in ActiveGameList, in the order they were opened.
            Assert.Equal(new[] { "102", "103", "104", "601-41" }, Ui(() => ModCommon.ActiveGameList.Keys.ToArray()));
        }

        /// <summary>
        /// Cancel closes the popup and clears the started list without requesting any tournament's
        /// running data.
        /// </summary>
        [Fact]
        public void Cancelling_the_started_tournaments_closes_the_popup_and_forgets_them()
        {
            using var app = new AppHarness();
            var popup = Started(app);

            Touch(Field<SubmitImage>(popup, "ImgCancel"));

            Assert.True(WaitUntil(() => !PopupNavigation.Instance.PopupStack.Any()));
            Assert.Empty(ModCommon.RunningTourneyList);
            Assert.Equal(0, Received(app, "POST /api/GetRunningTourneyData"));
        }
    }
}
