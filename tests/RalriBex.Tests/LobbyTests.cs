/*
 * xUnit tests that drive the lobby tabs of the logged-in app through AppHarness and check what the
 * user would see. Each test builds its own harness, logs in, selects a tab of the main tabbed page
 * with Show, and taps images or fires gesture handlers found by method name through Tappable and
 * TappedHandlers. It then waits for list contents (read back as row names by Names), popups,
 * toasts or lines recorded by app.Server. The cash tests depend on the lobby listing seven tables
 * and the tournament test on six tournaments. The location test swaps process-wide state
 * (CrossPermissions.Current, an environment variable, PhoneServices.LocationOn) and puts it back
 * in its finally block.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DLToolkit.Forms.Controls;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using RalriBex.Models;
using RalriBex.UtilityClasses;
using RalriBex.ViewModels.Lobby;
using RalriBex.Views.CommanPages;
using RalriBex.Views.GlobalTournaments;
using RalriBex.Views.Home;
using RalriBex.Views.Lobby;
using RalriBex.Views.Profile;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xunit;
using static RalriBex.Tests.AppHarness;
using PhoneHost = Phone.Phone;

namespace RalriBex.Tests
{
    public class LobbyTests
    {
        /// <summary>
        /// Casts Application.Current.MainPage to MainTabPage, so it throws InvalidCastException
        /// while the login page is still shown; use it only after app.Login().
        /// </summary>
        static MainTabPage Main => Ui(() => (MainTabPage)Application.Current.MainPage);

        /// <summary>The first view of the element with a tap gesture running the named handler.</summary>
        static View Tappable(Element owner, string handler) => Ui(() =>
            owner.Descendants().OfType<View>().First(v => v.GestureRecognizers.OfType<TapGestureRecognizer>().Any(t => TappedHandlers(t).Contains(handler))));

        /// <summary>
        /// Finds views by the handler method subscribed to their tap gesture rather than by x:Name,
        /// which lets tests reach views that have no name of their own. It reads the private
        /// backing delegate of the Tapped event through reflection, so it depends on that field
        /// being named "Tapped".
        /// </summary>
        static IEnumerable<string> TappedHandlers(TapGestureRecognizer tap)
        {
            // A recognizer with no subscriber leaves the field null, so the as-cast yields null;
            // the next line turns that into an empty sequence, and Tappable then skips the view.
            var handlers = typeof(TapGestureRecognizer).GetField("Tapped", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(tap) as System.Delegate;
            // Each subscriber is one entry of the combined delegate, so a recognizer with several
            // handlers yields several method names.
            return handlers?.GetInvocationList().Select(d => d.Method.Name) ?? Enumerable.Empty<string>();
        }

        /// <summary>
        /// Turns a list's ItemsSource into the names the assertions compare. A null source, as the
        /// cash list has while the grid is shown, gives an empty list, so Listed(lobby) with no
        /// names waits for an empty lobby. A row that is neither a RingGameTable nor a
        /// TourneyListItem throws InvalidCastException.
        /// </summary>
        static List<string> Names(IEnumerable rows) => rows == null ? new List<string>() : rows.Cast<object>().Select(r => r is RingGameTable t ? t.TableName : ((TourneyListItem)r).TourName).ToList();

        /// <summary>
        /// Tab indexes as the tests use them: 0 is the home lobby, 1 the cash lobby, 2 the
        /// tournament lobby and 3 the active tables page.
        /// </summary>
        static T Show<T>(int tab) where T : Page
        {
            Ui(() => Main.CurrentPage = Main.Children[tab]);
            // The page is read back from CurrentPage and cast, so asking for the wrong T at a tab
            // throws instead of returning the wrong page.
            return Ui(() => (T)Main.CurrentPage);
        }

        [Fact]
        public void The_home_lobby_shows_the_banners_rewards_notifications_and_its_four_buttons()
        {
            using var app = new AppHarness();
            app.Login();
            var home = Ui(() => (HomeLobby)Main.CurrentPage);
            // The notification popup is expected to have been shown during login, before anything
            // is tapped.
            Assert.Contains(typeof(NotificationBaners).FullName, PhoneHost.ShownOf("POPUP"));
            // The banner addresses are built on the test server's base URL. This user gets the
            // "-android" pages, while the play-money user in the last test gets the "-ios" ones.
            Assert.Equal(app.Server.BaseUrl + "/APP/mobile/topbanner-android.asp", Ui(() => ((UrlWebViewSource)Field<WebView>(home, "CV_TopAdvertiseBanner").Source).Url));
            Assert.Equal(app.Server.BaseUrl + "/APP/mobile/bottombanner-android.asp", Ui(() => ((UrlWebViewSource)Field<WebView>(home, "CV_BottomAdvertiseBanner").Source).Url));
            // The rewards title is filled in after the page appears, so it is polled rather than
            // read once.
            Assert.True(WaitUntil(() => Field<string>(home, "RewardsTitle") == "Weekly Rewards"));

            TopBar(home, "OnGiftTap");
            // The gift popup is identified both by its type and by its header text, which matches
            // the rewards title checked above.
            Assert.True(WaitUntil(() => TopPopup is GiftPopup gift && Field<Label>(gift, "lblNotifiHeader").Text == "Weekly Rewards"));
            Assert.Equal(app.Server.BaseUrl + "/app/rewards-weekly.asp", Ui(() => ((UrlWebViewSource)Field<WebView>(TopPopup, "WV_AppGift").Source).Url));
            // Opening the gift popup is expected to leave the stored gift version code at 3.
            Assert.Equal(3, SettingsImplementationChanges.GiftVersionCode);
            // Each popup is closed with Back before the next top-bar icon is tapped, so TopPopup
            // refers to the popup just opened.
            PhoneHost.Back();
            TopBar(home, "OnBellTap");
            Assert.True(WaitUntil(() => TopPopup is NotificationBaners));
            PhoneHost.Back();

            Tap(Field<Image>(home, "btncashgames"));
            Assert.True(WaitUntil(() => Main.CurrentPage is NewGameLobby));
            // Tapping a game button switches the current tab, so home is made current again before
            // its next button is tapped.
            Ui(() => Main.CurrentPage = home);
            Tap(Field<Image>(home, "btnfreerolls"));
            Assert.True(WaitUntil(() => Main.CurrentPage is NewTourneyLobby));
            Ui(() => Main.CurrentPage = home);
            Tap(Field<Image>(home, "btnTournies"));
            Assert.True(WaitUntil(() => Main.CurrentPage is NewTourneyLobby));
            // btnNFT is tapped on the home page object even though the tournament lobby is current
            // at this point; the test only checks the toast it raises.
            Tap(Field<Image>(home, "btnNFT"));
            Assert.True(WaitUntil(() => PhoneHost.ShownOf("TOAST").Contains("Coming Soon ...!")));
        }
    

        /// <summary>
        /// Shared opening step for the cash tests: selects tab 1 and waits until all seven tables
        /// are listed, so that filters and sorts start from the full set.
        /// </summary>
        static NewGameLobby CashLobby()
        {
            var lobby = Show<NewGameLobby>(1);
            Assert.True(WaitUntil(() => Names(Field<ListView>(lobby, "GameTableList").ItemsSource).Count == 7));
            return lobby;
        }

        /// <summary>
        /// Compares names in order with SequenceEqual, so it checks sorting as well as content.
        /// Like WaitUntil, it returns false when the wait gives up rather than throwing, which is
        /// why callers wrap it in Assert.True.
        /// </summary>
        static bool Listed(NewGameLobby lobby, params string[] names) => WaitUntil(() => Names(Field<ListView>(lobby, "GameTableList").ItemsSource).SequenceEqual(names));

        [Fact]
        public void The_cash_lobby_lists_the_server_tables_by_game_type_and_hides_full_or_empty_ones()
        {
            using var app = new AppHarness();
            app.Login();
            var lobby = CashLobby();
            // The tables come from a POST to /api/GetLobbyTables, which the server must have
            // received by the time the list is full.
            Assert.True(app.Server.WaitFor(r => r.StartsWith("POST /api/GetLobbyTables")));

            Tap(Field<Image>(lobby, "BtnTexasGames"));
            Assert.True(Listed(lobby, "Sydney", "Tokyo"));
            // The selected game-type button is shown by swapping its image file to the "On"
            // variant.
            Assert.Equal("GameLobbyBtnTexasOn", Ui(() => ((FileImageSource)Field<Image>(lobby, "BtnTexasGames").Source).File));
            Tap(Field<Image>(lobby, "BtnPLOGames"));
            Assert.True(Listed(lobby, "Paris"));
            Tap(Field<Image>(lobby, "Btn5CardsGames"));
            Assert.True(Listed(lobby, "Lima"));
            Tap(Field<Image>(lobby, "Btn6CardsGames"));
            Assert.True(Listed(lobby, "Oslo"));
            Tap(Field<Image>(lobby, "Btn7CardsGames"));
            Assert.True(Listed(lobby, "Cairo"));
            Tap(Field<Image>(lobby, "BtnAllGames"));
            // "All" restores all seven tables in their original server order, which the sort test
            // below reorders.
            Assert.True(Listed(lobby, "Sydney", "Tokyo", "Paris", "Lima", "Oslo", "Cairo", "Quito"));

            // Hide-full drops Sydney, the only full table.
            Tap(Tappable(lobby, "OnHidefullTblClick"));
            Assert.True(Listed(lobby, "Tokyo", "Paris", "Lima", "Oslo", "Cairo", "Quito"));
            // With both toggles on, Tokyo, the empty table, is dropped as well, leaving five.
            Tap(Tappable(lobby, "OnHideEmpTblClick"));
            Assert.True(Listed(lobby, "Paris", "Lima", "Oslo", "Cairo", "Quito"));
            // Tapping hide-full again turns only that toggle off. Sydney comes back while Tokyo
            // stays hidden, which shows that the two toggles are kept separately.
            Tap(Tappable(lobby, "OnHidefullTblClick"));
            Assert.True(Listed(lobby, "Sydney", "Paris", "Lima", "Oslo", "Cairo", "Quito"));
        }

        [Fact]
        public void The_cash_lobby_sorts_by_blinds_and_by_buy_in_both_ways()
        {
            using var app = new AppHarness();
            app.Login();
            var lobby = CashLobby();

            // The first tap on the blinds header sorts ascending.
            Tap(Tappable(lobby, "OnBlindAscDescTap"));
            Assert.True(Listed(lobby, "Quito", "Tokyo", "Lima", "Sydney", "Oslo", "Paris", "Cairo"));
            // The second tap gives exactly the reverse order, so the header toggles the direction.
            Tap(Tappable(lobby, "OnBlindAscDescTap"));
            Assert.True(Listed(lobby, "Cairo", "Paris", "Oslo", "Sydney", "Lima", "Tokyo", "Quito"));
            // Buy-in ordering is a different key from blinds: here Oslo comes before Sydney and
            // Lima after it, unlike in the blind order.
            Tap(Tappable(lobby, "OnBuyInAscDescTap"));
            Assert.True(Listed(lobby, "Quito", "Tokyo", "Oslo", "Sydney", "Lima", "Paris", "Cairo"));
            Tap(Tappable(lobby, "OnBuyInAscDescTap"));
            Assert.True(Listed(lobby, "Cairo", "Paris", "Lima", "Sydney", "Oslo", "Tokyo", "Quito"));
        }

        [Fact]
        public void The_cash_lobby_switches_list_and_grid_and_has_a_filter_panel_and_an_icon_legend()
        {
            using var app = new AppHarness();
            app.Login();
            var lobby = CashLobby();
            var grid = Field<FlowListView>(lobby, "GameTableGrid");

            // A rotate gesture on the page's root layout switches between the list and the grid
            // layouts.
            Ui(() => ((MR.Gestures.RelativeLayout)lobby.Content).SendRotated(new MR.Gestures.RotateEventArgs()));
            // In grid mode the list's ItemsSource is set to null and its column header is hidden,
            // so the rows live only in the grid.
            Assert.True(Ui(() => grid.IsVisible && !Field<Grid>(lobby, "TableColumnHeader").IsVisible && Field<ListView>(lobby, "GameTableList").ItemsSource == null));
            Assert.Equal(7, Ui(() => grid.FlowItemsSource.Count));
            // A card label may use FormattedText, so the text of its spans is collected; otherwise
            // its plain Text is used.
            Assert.Contains("Sydney", Ui(() => ((ViewCell)grid.TemplatedItems[0]).View.Descendants().OfType<Label>().SelectMany(l => l.FormattedText?.Spans.Select(s => s.Text) ?? new[] { l.Text }).ToList()));
            // A second rotation returns to the list and clears the grid's source in turn.
            Ui(() => ((MR.Gestures.RelativeLayout)lobby.Content).SendRotated(new MR.Gestures.RotateEventArgs()));
            Assert.True(Listed(lobby, "Sydney", "Tokyo", "Paris", "Lima", "Oslo", "Cairo", "Quito"));
            Assert.Null(Ui(() => grid.FlowItemsSource));

            var panel = Field<View>(lobby, "FilterOption");
            Tap(Field<Image>(lobby, "BtnFilterGames"));
            Assert.True(Ui(() => panel.IsVisible && Field<BoxView>(lobby, "BGFrame").IsVisible));
            // Tapping the heads-up box changes the filter choice. It takes effect once the panel
            // is closed by tapping the page's main grid, which drops Lima.
            Tap(Field<BoxView>(panel, "BoxHeadsUp"));
            Tap(Field<Grid>(lobby, "MainGrid"));
            Assert.True(Listed(lobby, "Sydney", "Tokyo", "Paris", "Oslo", "Cairo", "Quito"));
            Assert.False(Ui(() => panel.IsVisible));
            // With Lima filtered out, the 5-card filter matches nothing, so the list is empty and
            // the no-data image is shown.
            Tap(Field<Image>(lobby, "Btn5CardsGames"));
            Assert.True(WaitUntil(() => Field<Image>(lobby, "lblGameLobbyNoDataFound").IsVisible) && Listed(lobby));
            Tap(Field<Image>(lobby, "BtnAllGames"));
            Assert.True(WaitUntil(() => !Field<Image>(lobby, "lblGameLobbyNoDataFound").IsVisible));
            Tap(Field<Image>(lobby, "BtnFilterGames"));
            // Reset restores every table, closes the panel and reports success with a toast.
            Tap(Field<Label>(panel, "lblReset"));
            Assert.True(Listed(lobby, "Sydney", "Tokyo", "Paris", "Lima", "Oslo", "Cairo", "Quito"));
            Assert.False(Ui(() => panel.IsVisible));
            Assert.Contains("Game lobby settings set successfully!!!", PhoneHost.ShownOf("TOAST"));

            // The icon legend opens from its own image and closes on a tap on the main grid, like
            // the filter panel.
            Tap(Field<Image>(lobby, "Info_Legend"));
            Assert.True(WaitUntil(() => Field<View>(lobby, "InfoLegendIcons").IsVisible));
            Tap(Field<Grid>(lobby, "MainGrid"));
            Assert.False(Ui(() => Field<View>(lobby, "InfoLegendIcons").IsVisible));
        }

        /// <summary>
        /// The row index is looked up in the current ItemsSource, so any filter or sort in force
        /// decides which index is tapped.
        /// </summary>
        static void TapTable(NewGameLobby lobby, string name) => Ui(() =>
        {
            var list = Field<ListView>(lobby, "GameTableList");
            list.NotifyRowTapped(Names(list.ItemsSource).IndexOf(name), null);
        });

        /// <summary>
        /// Opens four tables, one at a time, from the lobby and closes each table page with Back.
        /// </summary>
        [Fact]
        public void A_table_opens_within_the_open_table_limit_under_the_loading_popup()
        {
            using var app = new AppHarness();
            app.Login();
            // Each pair is a lobby name and the table id expected on the page that opens.
            foreach (var (name, id) in new[] { ("Tokyo", "102"), ("Paris", "103"), ("Lima", "104"), ("Quito", "107") })
            {
                Assert.Equal(id, GameTableTests.OpenFromLobby(name).TableId);
                PhoneHost.Back();
                Assert.True(WaitUntil(GameTableTests.NoModal));
            }
            // The loading popup must have been shown at least once while the tables opened.
            Assert.Contains(typeof(LoadingPagePopup).FullName, PhoneHost.ShownOf("POPUP"));

            // After four tables, a fifth is refused with a toast, which shows that Back did not
            // remove the earlier tables from the count of open ones.
            TapTable(Show<NewGameLobby>(1), "Sydney");
            Assert.True(WaitUntil(() => PhoneHost.ShownOf("TOAST").Contains("You can play 4 tables at a time!!!")));
            // The refusal happens before any join request for table 101 reaches the server.
            Assert.DoesNotContain("JOINTABLE\t101", app.Server.Received);
            // A table that is already among the four still opens at the limit.
            Assert.Equal("102", GameTableTests.OpenFromLobby("Tokyo").TableId);
        }

        [Fact]
        public void A_password_protected_table_opens_with_the_right_password_only()
        {
            using var app = new AppHarness();
            app.Login();
            var lobby = CashLobby();

            // Oslo, table 105, is password protected, so tapping it brings up the password panel
            // instead of the table.
            TapTable(lobby, "Oslo");
            Assert.True(WaitUntil(() => TopPopup is PasswordProtectedPanel));
            var panel = TopPopup;
            var entry = Field<Entry>(panel, "Password");
            Ui(() => entry.Text = "nope");
            Tap(Field<Image>(panel, "EyeOn"));
            // The eye image reveals the text and puts the cursor at the end: 4 is the length of
            // "nope".
            Assert.True(Ui(() => !entry.IsPassword && entry.CursorPosition == 4));
            Touch(Field<TouchEffect.TouchView>(panel, "ImgOK"));
            // The server checks the password entered; the lobby rows do not hold it.
            Assert.True(app.Server.WaitFor(r => r == "POST /api/CheckPassword {\"tableid\":105,\"Password\":\"nope\"}"));
            // A wrong password clears the entry and toasts an error. The panel stays on top and no
            // game is added to ModCommon.ActiveGameList.
            Assert.True(WaitUntil(() => PhoneHost.ShownOf("TOAST").Contains("Invalid Password !!!") && entry.Text == ""));
            Assert.Same(panel, TopPopup);
            Assert.Empty(Ui(() => ModCommon.ActiveGameList));

            // The same panel is reused for the second try.
            Ui(() => entry.Text = "open123");
            Touch(Field<TouchEffect.TouchView>(panel, "ImgOK"));
            Assert.True(app.Server.WaitFor(r => r == "POST /api/CheckPassword {\"tableid\":105,\"Password\":\"open123\"}"));
            Assert.Equal("105", GameTableTests.ShownTable().TableId);
            PhoneHost.Back();
            Assert.True(WaitUntil(GameTableTests.NoModal));

            // Tapping the table again asks for the password again.
            TapTable(lobby, "Oslo");
            Assert.True(WaitUntil(() => TopPopup is PasswordProtectedPanel));
            // Cancel closes the popup and opens no table page.
            Touch(Field<TouchEffect.TouchView>(TopPopup, "ImgCancel"));
            Assert.True(WaitUntil(() => !PopupNavigation.Instance.PopupStack.Any()));
            Assert.True(Ui(GameTableTests.NoModal));
            // An unprotected table still opens directly afterwards.
            TapTable(lobby, "Tokyo");
            Assert.Equal("102", GameTableTests.ShownTable().TableId);
        }

        [Fact]
        public void A_table_needing_the_location_asks_for_the_permission_and_the_location_service_then_opens()
        {
            using var app = new AppHarness();
            app.Login();
            var lobby = CashLobby();
            // CrossPermissions.Current is process-wide, so the original is kept here and put back
            // in finally.
            var permissions = CrossPermissions.Current;
            try
            {
                CrossPermissions.Current = new DevicePermissions();
                // With every permission denied, the first tap only asks for the permission and
                // shows no popup.
                DevicePermissions.Answer = permission => PermissionStatus.Denied;
                TapTable(lobby, "Cairo");
                Assert.True(WaitUntil(() => CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Location).Result == PermissionStatus.Denied));
                Assert.Empty(Ui(() => PopupNavigation.Instance.PopupStack));
                // A second tap after the denial shows the GPS popup with its permission section.
                TapTable(lobby, "Cairo");
                Assert.True(WaitUntil(() => TopPopup is GPSPopup popup && Field<View>(popup, "Permissonbody").IsVisible));
                PhoneHost.Back();

                // A fresh DevicePermissions object is installed for the granted case, replacing
                // the one used for the denial.
                CrossPermissions.Current = new DevicePermissions();
                DevicePermissions.Answer = permission => PermissionStatus.Granted;
                // The permission is granted now, but the phone's location service is switched off.
                global::Phone.PhoneServices.LocationOn = false;
                TapTable(lobby, "Cairo");
                Assert.True(WaitUntil(() => CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Location).Result == PermissionStatus.Granted));
                TapTable(lobby, "Cairo");
                // The second tap shows the location-service section of the GPS popup. Its OK
                // button switches the service on and closes the popup.
                Assert.True(WaitUntil(() => TopPopup is GPSPopup popup && Field<View>(popup, "Locationbody").IsVisible));
                Touch(Field<TouchEffect.TouchView>(TopPopup, "ImgOK"));
                Assert.True(WaitUntil(() => global::Phone.PhoneServices.LocationOn && !PopupNavigation.Instance.PopupStack.Any()));
                // A phone that fails to give its position leaves no loading indicator on the lobby.
                System.Environment.SetEnvironmentVariable("RALRIBEX_LOCATION", "unknown");
                // The tap is expected to end with the lobby's loading indicator stopped.
                TapTable(lobby, "Cairo");
                Assert.False(Ui(() => Field<ActivityIndicator>(lobby, "ActPageLoder").IsRunning));
                System.Environment.SetEnvironmentVariable("RALRIBEX_LOCATION", null);
                // With the variable cleared, the position is available and the table is joined.
                TapTable(lobby, "Cairo");
                Assert.True(app.Server.WaitFor(r => r == "JOINTABLE\t106"));
                // The phone reports one position; the app's stored latitude and longitude, joined
                // by a space, must equal it.
                Assert.Equal(PhoneHost.ShownOf("LOCATION").Single(), Ui(() => ModCommon.MYLATITUDE + " " + ModCommon.MYLONGITUDE));
            }
            finally
            {
                // Restores all three process-wide settings even if an assertion above failed, so
                // later tests start from the defaults.
                System.Environment.SetEnvironmentVariable("RALRIBEX_LOCATION", null);
                CrossPermissions.Current = permissions;
                global::Phone.PhoneServices.LocationOn = true;
            }
        }

        [Fact]
        public void The_tournament_lobby_lists_filters_switches_view_and_opens_the_details()
        {
            using var app = new AppHarness();
            app.Login();
            var lobby = Show<NewTourneyLobby>(2);
            var list = Field<ListView>(lobby, "TourneyList");
            // Waits for the exact tournament names in order, as Listed does for the cash lobby.
            System.Func<string[], bool> listed = names => WaitUntil(() => Names(list.ItemsSource).SequenceEqual(names));
            var all = new[] { "Sunday Million", "Omaha Sit & Go", "Daily Freeroll", "PLO5 Bounty", "High Roller", "Progressive Qualifier" };
            Assert.True(listed(all));
            Assert.Contains("Sunday Million", Ui(() => ((ViewCell)list.TemplatedItems[0]).View.Descendants().OfType<Label>().Select(l => l.Text).ToList()));

            Tap(Field<Image>(lobby, "BtnTexas"));
            Assert.True(listed(new[] { "Sunday Million", "Daily Freeroll", "High Roller" }));
            // The chosen game type is marked by showing its "_Over" image at full opacity.
            Assert.Equal(1, Ui(() => Field<Image>(lobby, "BtnTexas_Over").Opacity));
            Tap(Field<Image>(lobby, "BtnOmaha"));
            Assert.True(listed(new[] { "Omaha Sit & Go", "PLO5 Bounty", "Progressive Qualifier" }));
            // The "All" button is tapped through its "_Over" image.
            Tap(Field<Image>(lobby, "BtnAllGames_Over"));
            Assert.True(listed(all));

            var panel = Field<View>(lobby, "TourneyFilterOption");
            Tap(Field<Image>(lobby, "BtnFilter"));
            Assert.True(Ui(() => panel.IsVisible));
            // Clearing the sit-and-go box removes the two sit-and-go events. The filter is applied
            // when the panel is closed through the main grid.
            Tap(Field<BoxView>(panel, "BoxSitAndGo"));
            Tap(Field<Grid>(lobby, "MainGrid"));
            Assert.True(listed(new[] { "Sunday Million", "Daily Freeroll", "High Roller", "Progressive Qualifier" }));
            Tap(Field<Image>(lobby, "BtnFilter"));
            Tap(Field<Label>(panel, "lblReset"));
            Assert.True(listed(all));
            Assert.False(Ui(() => panel.IsVisible));

            var cards = Field<FlowListView>(lobby, "TourneyCards");
            // Rotation switches from the list to cards, as it does in the cash lobby.
            Ui(() => ((MR.Gestures.RelativeLayout)lobby.Content).SendRotated(new MR.Gestures.RotateEventArgs()));
            Assert.True(Ui(() => cards.IsVisible && !list.IsVisible && cards.FlowItemsSource.Count == 6));
            Assert.Contains("Sunday Million", Ui(() => ((ViewCell)cards.TemplatedItems[0]).View.Descendants().OfType<Label>().Select(l => l.Text).ToList()));
            // Tapping a card opens the tournament details as a modal page.
            Ui(() => cards.SendFlowItemTapped(cards.FlowItemsSource[0]));
            Assert.True(WaitUntil(() => Application.Current.MainPage.Navigation.ModalStack.LastOrDefault() is TournamentGameDetails));
        }

        [Fact]
        public void The_active_tables_page_opens_the_tapped_table_and_follows_the_watched_tournament_tables()
        {
            using var app = new AppHarness();
            app.Login();
            var modal = Ui(() => Application.Current.MainPage.Navigation).ModalStack;
            // A table counts as shown when it is the top modal page and its TableId matches.
            System.Func<string, bool> shown = id => WaitUntil(() => modal.LastOrDefault() is Views.GameTables.GameTable t && t.TableId == id);
            var tourneys = Field<ListView>(Show<NewTourneyLobby>(2), "TourneyList");
            Assert.True(WaitUntil(() => Names(tourneys.ItemsSource).Contains("PLO5 Bounty")));
            // Opens the details of "PLO5 Bounty" and then its first table, 504-3, which makes it a
            // watched tournament table.
            Ui(() => tourneys.NotifyRowTapped(Names(tourneys.ItemsSource).IndexOf("PLO5 Bounty"), null));
            Assert.True(WaitUntil(() => modal.LastOrDefault() is TournamentGameDetails d && d.Details != null));
            Ui(() => Field<ListView>(modal.Last(), "TablesList").NotifyRowTapped(0, null));
            Assert.True(shown("504-3"));
            PhoneHost.Back();
            // Two Backs close the table page and then the details page.
            PhoneHost.Back();

            var page = Show<ActiveTablePage>(3);
            var list = Field<FlowListView>(page, "ActiveTableList");
            var label = Field<Label>(page, "lblActiveTable");
            // The close buttons are visible BoxViews in the active-table cards whose tap runs
            // OnCloseTable.
            System.Func<List<BoxView>> closers = () => Ui(() => list.TemplatedItems.Cast<ViewCell>().SelectMany(c => c.View.Descendants().OfType<BoxView>())
                .Where(b => b.IsVisible && b.GestureRecognizers.OfType<TapGestureRecognizer>().Any(t => TappedHandlers(t).Contains("OnCloseTable"))).ToList());
            System.Func<string[], bool> listed = keys => WaitUntil(() => list.FlowItemsSource != null && list.FlowItemsSource.Cast<GameLobbyViewModel.ActiveTableTabModel>().Select(t => t.TableKey).SequenceEqual(keys));
            // The first tab lists the tables being played, 103 and the tournament table 501-7, and
            // none of them shows a close button.
            Assert.True(listed(new[] { "103", "501-7" }));
            Assert.Empty(closers());
            // A second card tapped while the first opens opens nothing.
            Ui(() => { list.SendFlowItemTapped(list.FlowItemsSource[0]); list.SendFlowItemTapped(list.FlowItemsSource[1]); });
            // Only the first tapped card opens; 501-7 never becomes an active game.
            Assert.True(shown("103"));
            Assert.False(ModCommon.ActiveGameList.ContainsKey("501-7"));
            PhoneHost.Back();

            // The watcher tab lists table 101 and the tournament table 504-3 opened above.
            Tap(Field<Label>(page, "lblWatcherTab"));
            Assert.True(listed(new[] { "101", "504-3" }));
            Ui(() => list.SendFlowItemTapped(list.FlowItemsSource[1]));
            Assert.True(shown("504-3"));
            // Leaving a table takes two steps: the exit image on the table, then the exit image on
            // the confirmation popup.
            Touch(Field<Views.ActionButton.SubmitImage>(modal.Last(), "ImgExit"));
            Assert.True(WaitUntil(() => TopPopup is Views.CocossharpGameTable.POPUPPAGES.TableExitPopup));
            Touch(Field<Views.ActionButton.SubmitImage>(TopPopup, "ImgExit"));
            // Exiting sends EXITTABLE for that table and removes its card.
            Assert.True(app.Server.WaitFor(r => r == "EXITTABLE\t504-3") && listed(new[] { "101" }));
            // Table 101 is the only card with a close button, so Single finds it. Closing it sends
            // EXITTABLE and empties the list.
            Tap(closers().Single());
            Assert.True(app.Server.WaitFor(r => r == "EXITTABLE\t101") && listed(new string[0]));
            // With no active tables left, the page shows its label.
            Assert.True(Ui(() => label.IsVisible));
        }

        [Fact]
        public void Each_lobby_page_opens_and_closes_its_side_menu_and_its_top_bar_opens_the_cashier_and_the_profile()
        {
            using var app = new AppHarness();
            app.Login();
            // Each of the four tabs is expected to have a MenuOption field and a "Menuoption"
            // top-bar handler.
            for (int tab = 0; tab < 4; tab++)
            {
                var page = Show<Page>(tab);
                // The page type name is passed as the assertion message so that a failure names
                // the tab.
                var menu = Field<View>(page, "MenuOption");
                TopBar(page, "Menuoption");
                Assert.True(Ui(() => menu.IsVisible), page.GetType().Name);
                TopBar(page, "Menuoption");
                Assert.False(Ui(() => menu.IsVisible), page.GetType().Name);
                TopBar(page, "Menuoption");
                // With the menu open, tapping its background closes it, just as the top-bar button
                // does.
                Tap(Tappable(page, "OnImageBGTap"));
                Assert.False(Ui(() => menu.IsVisible), page.GetType().Name);
            }

            // The cashier and profile open as modal pages from the top bars of different lobby
            // tabs.
            TopBar(Show<NewGameLobby>(1), "OnOpenCashierTapped");
            Assert.True(WaitUntil(() => Application.Current.MainPage.Navigation.ModalStack.LastOrDefault() is Views.Cashier.CashierHomePage));
            PhoneHost.Back();
            TopBar(Show<NewTourneyLobby>(2), "OnNickname_Tapped");
            Assert.True(WaitUntil(() => Application.Current.MainPage.Navigation.ModalStack.LastOrDefault() is ProfilePage));
        }

        [Fact]
        public void After_logging_out_and_in_again_the_cash_lobby_lists_every_table_and_an_admin_message_shows_once()
        {
            using var app = new AppHarness();
            app.Login();
            var lobby = CashLobby();
            // A Texas filter is set before logging out.
            Tap(Field<Image>(lobby, "BtnTexasGames"));
            Assert.True(Listed(lobby, "Sydney", "Tokyo"));
            app.Logout();
            // After logging in again, CashLobby waits for all seven tables, so the filter is not
            // carried over.
            app.Login();
            CashLobby();

            // An admin message pushed by the server appears as a toast.
            app.Server.Push("ADMINMSG\tThe club closes at midnight");
            Assert.True(WaitUntil(() => PhoneHost.ShownOf("TOAST").Contains("The club closes at midnight")));
            // The short pause gives a duplicate toast time to appear before the count is checked.
            System.Threading.Thread.Sleep(300);
            // Assert.Single with a value counts only the toasts equal to that message, so other
            // toasts do not matter.
            Assert.Single(PhoneHost.ShownOf("TOAST"), "The club closes at midnight");
        }

        [Fact]
        public void A_play_money_user_reloads_his_chips_from_the_menu_and_sees_the_server_balance()
        {
            using var app = new AppHarness();
            app.Login("play@ralribex.test", "secret2");
            var home = Ui(() => (HomeLobby)Main.CurrentPage);
            // The balance label has no name; it is the one whose tap gesture carries
            // "OnOpenCashierTapped" as its command parameter.
            var balance = Ui(() => home.Descendants().OfType<Label>().First(l => l.GestureRecognizers.OfType<TapGestureRecognizer>().Any(t => (string)t.CommandParameter == "OnOpenCashierTapped")));
            Assert.True(WaitUntil(() => balance.Text == "1,000.00"));
            // This account gets the "-ios" banner page.
            Assert.EndsWith("/APP/mobile/topbanner-ios.asp", Ui(() => ((UrlWebViewSource)Field<WebView>(home, "CV_TopAdvertiseBanner").Source).Url));

            TopBar(home, "Menuoption");
            var menu = Field<View>(home, "IPhoneMenuOption");
            Assert.True(Ui(() => menu.IsVisible));
            // For this user the menu shown is IPhoneMenuOption, which holds the chip reload entry.
            Tap(Tappable(menu, "OnReloadChipsClick"));

            // The reload request carries the user's e-mail and 1. The balance is then asked for
            // again with CREDITINFO, and the new value is shown.
            Assert.True(app.Server.WaitFor(r => r == "REFILLPLAYMONEY\tplay@ralribex.test\t1"));
            Assert.True(app.Server.WaitFor(r => r == "CREDITINFO"));
            Assert.True(WaitUntil(() => balance.Text == "2,500.50"));
            // A successful reload closes the menu and toasts.
            Assert.False(Ui(() => menu.IsVisible));
            Assert.Contains("Chips reload successfully", PhoneHost.ShownOf("TOAST"));
            // This user's login neither fetches reward details nor leaves any popup open.
            Assert.DoesNotContain(app.Server.Received, r => r.StartsWith("POST /api/GetRewardDetails"));
            Assert.Empty(Ui(() => PopupNavigation.Instance.PopupStack));
        }
    }
}
