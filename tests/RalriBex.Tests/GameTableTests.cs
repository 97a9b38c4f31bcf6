/*
 * Drives the whole app end to end through an AppHarness: log in, open game tables from the lobby
 * tab or the active-tables tab, act on table controls, then check both the UI and the lines the
 * fake server received. Each fact creates its own harness in a using block. Every read or write of
 * UI state is wrapped in Ui. Joins, server pushes and popups arrive asynchronously, so each check
 * waits through WaitUntil or Server.WaitFor and asserts the boolean result. Server traffic is
 * tab-separated text keyed by table id, for example JOINTABLE followed by 102.
 */
using System.Collections.Generic;
using System.Linq;
using RalriBex.Models;
using RalriBex.NativeControls;
using RalriBex.UtilityClasses;
using RalriBex.ViewModels.Chat;
using RalriBex.Views.ActionButton;
using RalriBex.Views.Cashier;
using RalriBex.Views.Chat;
using RalriBex.Views.CocossharpGameTable.POPUPPAGES;
using RalriBex.Views.GameTables;
using RalriBex.Views.GameTables.SubViews;
using RalriBex.Views.Lobby;
using RalriBex.ViewModels.Lobby;
using DLToolkit.Forms.Controls;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xunit;
using static RalriBex.Tests.AppHarness;
using PhoneHost = Phone.Phone;

namespace RalriBex.Tests
{
    public class GameTableTests
    {
        /// <summary>
        /// The root page after login. Child 1 is used as the cash-game lobby and child 3 as the
        /// active-tables page.
        /// </summary>
        static MainTabPage Main => Ui(() => (MainTabPage)Application.Current.MainPage);

        internal static GameTable ShownTable()
        {
            // A table counts as shown only when it is the top modal page and no popup remains on
            // the popup stack, so callers can touch its controls at once.
            Assert.True(WaitUntil(() => Application.Current.MainPage.Navigation.ModalStack.LastOrDefault() is GameTable && !PopupNavigation.Instance.PopupStack.Any()));
            return Ui(() => (GameTable)Application.Current.MainPage.Navigation.ModalStack.Last());
        }

        /// <summary>A tap on a cash table of the cash-game lobby (Tokyo is table 102).</summary>
        internal static GameTable OpenFromLobby(string name = "Tokyo")
        {
            // The private GameTableList field is read through Field. Rows come from the server, so
            // the helper waits for a non-empty RingGameTable source before tapping.
            Ui(() => Main.CurrentPage = Main.Children[1]);
            var list = Field<ListView>(Ui(() => Main.CurrentPage), "GameTableList");
            Assert.True(WaitUntil(() => list.ItemsSource != null && list.ItemsSource.Cast<RingGameTable>().Any()));
            // NotifyRowTapped simulates a tap on the row whose TableName matches.
            Ui(() => list.NotifyRowTapped(list.ItemsSource.Cast<RingGameTable>().ToList().FindIndex(t => t.TableName == name), null));
            return ShownTable();
        }

        /// <summary>A tap on a card of the active-tables page: 0 is the cash table Paris (103), 1 the Sunday Million's table (501-7).</summary>
        internal static GameTable OpenFromActiveTables(int index)
        {
            Ui(() => Main.CurrentPage = Main.Children[3]);
            var list = Field<FlowListView>(Ui(() => Main.CurrentPage), "ActiveTableList");
            // The wait for exactly two cards ensures that both indexes the callers use are
            // populated before the tap.
            Assert.True(WaitUntil(() => list.FlowItemsSource != null && list.FlowItemsSource.Count == 2));
            Ui(() => list.SendFlowItemTapped(list.FlowItemsSource[index]));
            return ShownTable();
        }

        internal static GameTable OpenTourneyTable() => OpenFromActiveTables(1);

        /// <summary>
        /// True once every modal page, including any game table, has been closed.
        /// </summary>
        internal static bool NoModal() => !Application.Current.MainPage.Navigation.ModalStack.Any();

        /// <summary>
        /// Depth-first walk of logical children, each parent listed before its own children. It
        /// finds elements that have no named field, such as the chat send icon.
        /// </summary>
        static IEnumerable<Element> Descendants(Element element) =>
            ((IElementController)element).LogicalChildren.SelectMany(child => new[] { child }.Concat(Descendants(child)));

        /// <summary>
        /// Returns the templated view of a list row so its child layouts and labels can be
        /// inspected by position.
        /// </summary>
        static View CellView(ListView list, int index) => Ui(() => ((ViewCell)list.TemplatedItems[index]).View);

        [Fact]
        public void Tables_open_from_the_lobby_and_the_active_tables_deal_and_close_from_the_active_tables()
        {
            using var app = new AppHarness();
            app.Login();

            var table = OpenFromLobby("Tokyo");
            // Opening a table sends JOINTABLE with its id.
            Assert.True(app.Server.WaitFor(r => r == "JOINTABLE\t102"));
            var grid = Field<Grid>(table, "MainGridLayout");
            // Ten card images appear, and all of them show backcard1.png.
            Assert.True(WaitUntil(() => grid.Children.Count == 10));
            Assert.All(Ui(() => grid.Children.Cast<Image>().Select(i => ((FileImageSource)i.Source).File).ToList()), file => Assert.Equal("backcard1.png", file));
            Assert.Equal("Tokyo", Ui(() => Field<Label>(table, "lblTableName").Text));
            Assert.True(Ui(() => ModCommon.IsGameTableOpen));

            // Back closes the table's modal and clears IsGameTableOpen, but sends no EXITTABLE.
            // The single-EXITTABLE check at the end confirms this.
            PhoneHost.Back();
            Assert.True(WaitUntil(NoModal));
            Assert.False(Ui(() => ModCommon.IsGameTableOpen));
            var tourney = OpenTourneyTable();
            Assert.True(app.Server.WaitFor(r => r == "JOINTABLE\t501-7"));
            Assert.Equal("Sunday Million", Ui(() => Field<Label>(tourney, "lblTableName").Text));
            PhoneHost.Back();
            Assert.True(WaitUntil(NoModal));

            var list = Field<FlowListView>(Ui(() => Main.CurrentPage), "ActiveTableList");
            // The tournament card's close control is found by its binding context and its gesture
            // recognizer rather than by name. Tapping it sends EXITTABLE and removes that table
            // from ActiveGameList, leaving only 102.
            Tap(Ui(() => ((ViewCell)list.TemplatedItems[0]).View.Descendants().OfType<BoxView>().First(b => b.BindingContext is GameLobbyViewModel.ActiveTableTabModel m && m.IsTourney && b.GestureRecognizers.Any())));
            Assert.True(app.Server.WaitFor(r => r == "EXITTABLE\t501-7"));
            Assert.Equal(new[] { "102" }, Ui(() => ModCommon.ActiveGameList.Keys.ToArray()));
            Assert.Single(app.Server.Received, r => r.StartsWith("EXITTABLE"));
            // The phone host must record no errors across the whole flow.
            Assert.Empty(PhoneHost.Errors);
        }

        [Fact]
        public void Folding_when_check_is_possible_asks_first_and_only_confirm_sends_the_fold()
        {
            using var app = new AppHarness();
            app.Login();
            var table = OpenFromLobby();
            var fold = Field<SubmitImage>(table, "BtnFold");
            // The fold button is only usable once it becomes enabled for this seat.
            Assert.True(WaitUntil(() => fold.IsEnabled));

            // Check is possible here, so a fold first opens FoldCheckPopup. Cancel and the close
            // image both dismiss it without sending anything.
            Touch(fold);
            Assert.True(WaitUntil(() => TopPopup is FoldCheckPopup));
            Touch(Field<TouchEffect.TouchView>(TopPopup, "ImgCancel"));
            Assert.True(WaitUntil(() => TopPopup == null));
            Touch(fold);
            Assert.True(WaitUntil(() => TopPopup is FoldCheckPopup));
            Tap(Field<Image>(TopPopup, "ImgClosePopup"));
            Assert.True(WaitUntil(() => TopPopup == null));
            Touch(fold);
            Assert.True(WaitUntil(() => TopPopup is FoldCheckPopup));
            Touch(Field<TouchEffect.TouchView>(TopPopup, "ImgConfirm"));

            // Only confirm sends FOLD, exactly once. The popup closes and the button is disabled.
            Assert.True(app.Server.WaitFor(r => r == "FOLD\t102"));
            Assert.Single(app.Server.Received, r => r.StartsWith("FOLD"));
            Assert.True(WaitUntil(() => TopPopup == null && !fold.IsEnabled));

            // Without check possible the fold goes out at once.
            app.Server.Push("TURN\t102\tN");
            // The pushed TURN line enables fold again, and this time the touch sends FOLD directly
            // with no popup.
            Assert.True(WaitUntil(() => fold.IsEnabled));
            Touch(fold);
            // The second FOLD is detected by counting occurrences, because the first one already
            // satisfies the predicate.
            Assert.True(app.Server.WaitFor(r => r == "FOLD\t102" && app.Server.Received.Count(l => l == "FOLD\t102") == 2));
            Assert.Null(TopPopup);
        }

        [Fact]
        public void A_lost_connection_shows_the_notice_and_ok_closes_the_table()
        {
            using var app = new AppHarness();
            app.Login();
            var table = OpenFromLobby();
            var notice = Field<CloseGameTableView>(table, "ObjCloseGameTableView");

            // Disposing the fake server drops the connection, which makes the table show its close
            // notice.
            app.Server.Dispose();
            Assert.True(WaitUntil(() => notice.IsVisible));
            // Exit on the notice closes the modal, removes 102 from ActiveGameList and clears
            // IsGameTableOpen.
            Touch(Field<SubmitImage>(notice, "ImgExit"));

            Assert.True(WaitUntil(NoModal));
            Assert.False(Ui(() => ModCommon.IsGameTableOpen || ModCommon.ActiveGameList.ContainsKey("102")));
        }

        [Fact]
        public void The_tournament_result_notice_tells_a_win_and_a_loss()
        {
            using var app = new AppHarness();
            app.Login();
            var table = OpenTourneyTable();
            var notice = Field<TournamentWinnerView>(table, "ObjTournamentWinnerView");
            var message = Field<Label>(notice, "lblMessage");
            // The message is built from formatted spans, so it is compared as the concatenation of
            // every span's text. Before the first result arrives it is null.
            string Text() => message.FormattedText == null ? null : string.Concat(message.FormattedText.Spans.Select(s => s.Text));

            // After the table id come the tournament name, the amount won and the place, which all
            // reappear in the asserted message.
            app.Server.Push("TOURNEYRESULT\t501-7\tSunday Million\t150.5\t2nd");
            Assert.True(WaitUntil(() => notice.IsVisible && message.FormattedText != null));
            Assert.Equal("Dear player@ralribex.test,", Ui(() => Field<Label>(notice, "lblMessageHeader").Text));
            Assert.Equal("Thank you for playing the Sunday Million Tournament.\n\nYou placed 2nd in the tournament and won 150.5 which has been deposited in your account.", Ui(Text));
            Touch(Field<SubmitImage>(notice, "ImgOk"));
            // Waiting for the named hide animation to end as well keeps the next push from
            // overlapping the hide.
            Assert.True(WaitUntil(() => !notice.IsVisible && !notice.AnimationIsRunning("HIDETOURNEYWINNERVIEW")));

            // A prize of 0 switches to the other wording: the place only, then the better-luck
            // sentence.
            app.Server.Push("TOURNEYRESULT\t501-7\tSunday Million\t0\t9th");
            Assert.True(WaitUntil(() => notice.IsVisible && Text().EndsWith("We wish you better luck next time.")));
            Assert.Contains("You placed 9th in the tournament.", Ui(Text));
        }

        [Fact]
        public void Rebuy_and_add_on_offers_send_the_choice_refuse_a_short_add_on_and_close_at_zero()
        {
            using var app = new AppHarness();
            app.Login();
            var table = OpenTourneyTable();
            var panel = Field<TourneyAddOnRebuyView>(table, "ObjTourneyAddOnRebuyView");
            // The offer is JSON after the table id. Its TotalTime value drives the panel's
            // countdown text, as the later edits of "30" show.
            const string rebuy = "REBUYBREAK\t501-7\t{\"HeaderText\":\"Rebuy\",\"TotalTime\":\"30\",\"EligibleBalance\":\"2500.5\",\"RubuyCost\":\"10\",\"ChipsToAdded\":\"1500\",\"TotalRebuys\":\"1\",\"IsDeactivateRebuy\":false}";

            app.Server.Push(rebuy);
            Assert.True(WaitUntil(() => panel.IsVisible && panel.IsVisibleRebuy));
            Assert.Equal("1500", Ui(() => Field<Label>(panel, "lblChipsToAddValue").Text));
            // ImgRebuy1 and ImgRebuy2 send REBUYBREAK1 and REBUYBREAK2, and the panel hides after
            // the choice.
            Touch(Field<SubmitImage>(panel, "ImgRebuy1"));
            Assert.True(app.Server.WaitFor(r => r == "REBUYBREAK1\t501-7"));
            Assert.True(WaitUntil(() => !panel.IsVisible));
            app.Server.Push(rebuy);
            Assert.True(WaitUntil(() => panel.IsVisible));
            Touch(Field<SubmitImage>(panel, "ImgRebuy2"));
            Assert.True(app.Server.WaitFor(r => r == "REBUYBREAK2\t501-7"));

            app.Server.Push("REBUYBREAK\t501-7\t{\"HeaderText\":\"Add on\",\"TotalTime\":\"30\",\"AddOnChips\":\"3000\",\"AddOnAmount\":\"5000\"}");
            Assert.True(WaitUntil(() => panel.IsVisible && panel.IsVisibleAddOn));
            Assert.Equal("Do you want to buy add on 3000 chips for 5000?", Ui(() => Field<Label>(panel, "lblMessage").Text));
            // The add-on priced at 5000 is refused with a toast.
            Touch(Field<SubmitImage>(panel, "ImgAddOn"));
            Assert.Contains("You do not have enough chips for ADD ON. Please click on Deposit to add funds for ADD ON", PhoneHost.ShownOf("TOAST"));
            // Deposit opens the cashier above the table but leaves the offer panel visible. Back
            // then returns to the table.
            Touch(Field<SubmitImage>(panel, "ImgDeposit"));
            Assert.True(WaitUntil(() => Application.Current.MainPage.Navigation.ModalStack.LastOrDefault() is CashierHomePage));
            Assert.True(Ui(() => panel.IsVisible));
            PhoneHost.Back();
            Assert.True(WaitUntil(() => Application.Current.MainPage.Navigation.ModalStack.LastOrDefault() == table));
            // The same add-on priced at 100 is accepted when touched, and ADDON with the table id
            // is sent.
            app.Server.Push("REBUYBREAK\t501-7\t{\"HeaderText\":\"Add on\",\"TotalTime\":\"30\",\"AddOnChips\":\"3000\",\"AddOnAmount\":\"100\"}");
            Assert.True(WaitUntil(() => Field<Label>(panel, "lblMessage").Text.EndsWith("for 100?")));
            // The offer shown again counts down one second a second.
            string shown = null;
            // Captures the first reading that differs from "30 sec". It must be "00:29 sec", so a
            // skipped second would fail the check below.
            Assert.True(WaitUntil(() => (shown = panel.TimerCount) != "30 sec"));
            Assert.Equal("00:29 sec", shown);
            Touch(Field<SubmitImage>(panel, "ImgAddOn"));
            Assert.True(app.Server.WaitFor(r => r == "ADDON\t501-7"));
            Assert.DoesNotContain(app.Server.Received, r => r.StartsWith("ADDON") && r != "ADDON\t501-7");

            // TotalTime 75 is shown one second later as "01:14 sec", that is 74 seconds in minutes
            // and seconds.
            app.Server.Push(rebuy.Replace("\"30\"", "\"75\""));
            Assert.True(WaitUntil(() => panel.TimerCount == "01:14 sec"));
            // With TotalTime 2 the countdown runs out, the panel closes itself, and the timer is
            // left at "00:00 sec".
            app.Server.Push(rebuy.Replace("\"30\"", "\"2\""));
            Assert.True(WaitUntil(() => !panel.IsVisible));
            Assert.Equal("00:00 sec", Ui(() => panel.TimerCount));
        }

        [Fact]
        public void The_icm_deal_lists_the_payouts_marks_the_own_row_and_sends_accept_or_reject()
        {
            using var app = new AppHarness();
            app.Login();
            var table = OpenTourneyTable();
            var deal = Field<TourneyDealDetailsView>(table, "ObjTourneyDealDetailsView");
            var list = Field<ListView>(deal, "TourneyDealPlayerList");
            // Payout entries are separated by '|'. The list rows follow the entry order, and the
            // trailing tab fields feed the timer and the ready count asserted below.
            const string offer = "ICMDEAL\t501-7\t1]rival-x@ralribex.test-700|2]player@ralribex.test-500\t30\t5\t1";

            app.Server.Push(offer);
            Assert.True(WaitUntil(() => deal.IsVisible && list.ItemsSource != null && list.ItemsSource.Cast<DealDataClass>().Count() == 2));
            // Row 1 belongs to the logged-in player. Its name label, grid child 1, is #FFFF00,
            // while the other row's labels stay #FFFFFF.
            var own = (Label)((Grid)CellView(list, 1)).Children[1];
            Assert.Equal("player@ralribex.test", Ui(() => own.Text));
            Assert.Equal(Color.FromHex("#FFFF00"), Ui(() => own.TextColor));
            Assert.Equal(Color.FromHex("#FFFFFF"), Ui(() => ((Label)((Grid)CellView(list, 0)).Children[2]).TextColor));
            Assert.Equal(new[] { "rival-x@ralribex.test", "700" }, Ui(() => ((Grid)CellView(list, 0)).Children.Skip(1).Take(2).Select(c => ((Label)c).Text)));
            Assert.Equal("Ready to deal : 1", Ui(() => Field<Label>(deal, "lblReadyToDeal").Text));
            Assert.Equal("25 sec", Ui(() => deal.TimerCount));
            // Accept sends ICMACCEPT and hides the view. On the next offer, reject sends
            // ICMDECLINED.
            Touch(Field<SubmitImage>(deal, "ImgAccept"));
            Assert.True(app.Server.WaitFor(r => r == "ICMACCEPT\t501-7"));
            Assert.True(WaitUntil(() => !deal.IsVisible));

            app.Server.Push(offer);
            Assert.True(WaitUntil(() => deal.IsVisible));
            Touch(Field<SubmitImage>(deal, "ImgReject"));
            Assert.True(app.Server.WaitFor(r => r == "ICMDECLINED\t501-7"));

            // With the altered trailing fields, the offer appears and then closes on its own
            // without any answer.
            app.Server.Push(offer.Replace("\t30\t5\t", "\t3\t1\t"));
            Assert.True(WaitUntil(() => deal.IsVisible));
            Assert.True(WaitUntil(() => !deal.IsVisible));
        }

        [Fact]
        public void The_table_chat_sends_receives_colours_the_dealer_lines_switches_tabs_and_caps_the_text()
        {
            using var app = new AppHarness();
            // Chat colours are set before login. The colour check below expects DColor for the
            // dealing line, PColor for both player lines and WColor for the win line.
            Ui(() => { SettingsImplementationChanges.DColor = "#FF8800"; SettingsImplementationChanges.WColor = "#00FF00"; SettingsImplementationChanges.PColor = "#DDDDDD"; });
            app.Login();
            var table = OpenFromLobby();
            Touch(Field<SubmitImage>(table, "ImgChat"));
            Assert.True(WaitUntil(() => TopPopup is ChatBox));
            var chat = (ChatBox)TopPopup;
            var vm = Ui(() => (MainChatViewModel)chat.BindingContext);
            var editor = Field<NativeEditor>(chat, "TxtMessage");

            // Input longer than 65 characters is cut to 65 in the view model's OutGoingText.
            Ui(() => editor.Text = new string('x', 70));
            Assert.Equal(65, Ui(() => vm.OutGoingText.Length));
            Ui(() => editor.Text = "Nice hand");
            // The send icon has no named field, so it is found among the popup's logical
            // descendants by its file name.
            Tap(Ui(() => Descendants(chat).OfType<Image>().Single(i => i.Source is FileImageSource f && f.File == "iconsend.png")));
            Assert.True(app.Server.WaitFor(r => r == "SENDCHAT\t102\tNice hand"));
            // Sending clears the editor and adds one outgoing message.
            Assert.Equal("", Ui(() => editor.Text));
            Assert.True(WaitUntil(() => vm.Messages.Count == 1));
            Assert.False(Ui(() => vm.Messages[0].IsIncoming));

            app.Server.Push("CHAT\t102\trival@ralribex.test\tGood luck\tavatar2");
            app.Server.Push("DEALERCHAT\t102\tAce won 120");
            // Four dealer entries include the earlier hole-card line and the sent line, so this
            // wait also proves both pushes arrived.
            Assert.True(WaitUntil(() => vm.Messages.Count == 2 && vm.AdminMessages.Count == 4));
            Assert.True(Ui(() => vm.Messages[1].IsIncoming && vm.Messages[1].TimeNPlayerName.EndsWith("   rival@ralribex.test")));
            // The incoming bubble's text label sits at Children[1] of the row's second
            // StackLayout. It is drawn at font size 12.
            var bubbleText = (Label)((StackLayout)((StackLayout)CellView(Field<ListView>(chat, "MessagesListView"), 1)).Children[1]).Children[1];
            Assert.Equal("Good luck", Ui(() => bubbleText.Text));
            Assert.Equal(12, Ui(() => bubbleText.FontSize));

            var dealerList = Field<ListView>(chat, "AdminChatListView");
            Assert.Equal(new[] { "Dealing hole cards", "player@ralribex.test : Nice hand", "rival@ralribex.test : Good luck", "Ace won 120" }, Ui(() => vm.AdminMessages.Select(m => m.Text).ToArray()));
            Assert.Equal(new[] { "#FF8800", "#DDDDDD", "#DDDDDD", "#00FF00" }.Select(c => Color.FromHex(c)), Enumerable.Range(0, 4).Select(i => Ui(() => ((Label)CellView(dealerList, i)).TextColor)));

            // Each tab label toggles which of the two lists is visible.
            Tap(Field<Label>(chat, "lblDealerChatTab"));
            Assert.True(Ui(() => dealerList.IsVisible && !Field<ListView>(chat, "MessagesListView").IsVisible));
            Tap(Field<Label>(chat, "lblPlayerChatTab"));
            Assert.True(Ui(() => !dealerList.IsVisible && Field<ListView>(chat, "MessagesListView").IsVisible));
        }
    }
}
