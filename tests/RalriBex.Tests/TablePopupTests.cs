/*
 * Drives each popup of a game table through the app harness. A logged-in user opens a table,
 * touches one of its buttons or taps a seat, and the test checks what the popup shows, what
 * reaches the test server and what is stored. Controls are reached by their field names through
 * Field, and each result is awaited with WaitUntil or Server.WaitFor, since popups and server
 * replies appear only after the touch. Hands pushes hand results to table 102 and waits for the
 * hand list to grow, so later popups have rows to show. Each test builds its own AppHarness and
 * disposes it at the end.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Plugin.Settings;
using RalriBex.CustomControls;
using RalriBex.Models;
using RalriBex.UtilityClasses;
using RalriBex.Views.ActionButton;
using RalriBex.Views.CocossharpGameTable.POPUPPAGES;
using RalriBex.Views.GameTables;
using RalriBex.Views.GameTables.SubViews;
using RalriBex.Views.Menu;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using XamForms.Controls;
using Xunit;
using static RalriBex.Tests.AppHarness;
using PhoneHost = Phone.Phone;

namespace RalriBex.Tests
{
    /// <summary>The game table's popups, each opened from a table of the lobby by its button or seat.</summary>
    public class TablePopupTests
    {
        /// <summary>
        /// The tests treat this table as table 102: the HAND, SEAT and EXITTABLE messages below all
        /// name that id.
        /// </summary>
        static GameTable OpenTable() => GameTableTests.OpenFromLobby();

        /// <summary>
        /// Walks the logical tree depth first, giving each child before its own descendants, so
        /// labels come out in layout order. The element it starts from is not returned itself.
        /// </summary>
        static IEnumerable<Element> Descendants(Element element)
        {
            foreach (Element child in ((IElementController)element).LogicalChildren)
            {
                yield return child;
                foreach (Element grandChild in Descendants(child))
                    yield return grandChild;
            }
        }

        /// <summary>
        /// Collects the Text of every Label below the element, in tree order. Assert.Contains on
        /// this list matches whole texts only, not parts of them.
        /// </summary>
        static List<string> Texts(Element element) => Ui(() => Descendants(element).OfType<Label>().Select(l => l.Text).ToList());

        /// <summary>A touch on the table's button, and the popup it opens.</summary>
        static T Open<T>(GameTable table, string button) where T : PopupPage
        {
            // The wait comes before the cast, so a popup that never opens fails as a false assert
            // rather than as an invalid cast.
            Touch(Field<SubmitImage>(table, button));
            Assert.True(WaitUntil(() => TopPopup is T));
            return (T)TopPopup;
        }

        static Label Seat(GameTable table, string name)
        {
            // The seat label can show up only after the table's seat messages, so the helper waits
            // for it first. Single then fails if two seats carry the same name.
            Assert.True(WaitUntil(() => Field<StackLayout>(table, "SeatsLayout").Children.OfType<Label>().Any(l => l.Text == name)));
            return Ui(() => Field<StackLayout>(table, "SeatsLayout").Children.OfType<Label>().Single(l => l.Text == name));
        }

        /// <summary>A tap on the player's seat, and the profile popup it opens.</summary>
        static T OpenSeat<T>(GameTable table, string name) where T : PopupPage
        {
            Tap(Seat(table, name));
            Assert.True(WaitUntil(() => TopPopup is T));
            return (T)TopPopup;
        }

        /// <summary>The server's hand results at table 102, the last given first in the list.</summary>
        static void Hands(AppHarness app, GameTable table, params int[] hands)
        {
            // The count taken before the push lets the wait below look for exactly as many new
            // rows as hands were given.
            var list = Field<ObservableCollection<object>>(table, "HandList");
            int count = Ui(() => list.Count);
            // The arguments are pushed in reverse order, so the first argument is the last message
            // the table gets.
            foreach (int hand in hands.Reverse())
                app.Server.Push("HAND\t102\t{\"HandNumber\":" + hand + ",\"PlayerName\":\"Ace\"}");
            // For example, after a fold has put one row in the list, Hands(app, table, 5001)
            // counts 1, pushes one message and waits for 2 rows.
            Assert.True(WaitUntil(() => list.Count == count + hands.Length));
        }

        /// <summary>
        /// A null source gives null through the ?. operator, while a source that is not a
        /// FileImageSource makes the cast throw.
        /// </summary>
        static string File(ImageSource source) => ((FileImageSource)source)?.File;

        [Fact]
        public void Table_info_shows_the_tables_row_and_OK_closes_it()
        {
            using var app = new AppHarness();
            app.Login();
            var table = OpenTable();
            // A lobby table is not a tournament table, so its tournament info button stays hidden.
            Assert.False(Ui(() => Field<SubmitImage>(table, "ImgTourneyInfo").IsVisible));
            var popup = Open<GameTableInfoPopup>(table, "ImgTableInfo");

            var texts = Texts(popup);
            // Each value must equal the whole text of some label in the popup.
            foreach (var value in new[] { "Table ID", "102", "Tokyo", "40", "200", "5%", "6", "No Limit", "Texas Hold'em" })
                Assert.Contains(value, texts);

            // OK closes the popup, and Back then leaves the table. The second open comes from the
            // first active table, which shows another row (Paris, Omaha).
            Touch(Field<SubmitImage>(popup, "ImgConfirm"));
            Assert.True(WaitUntil(() => TopPopup == null));
            PhoneHost.Back();
            Assert.True(WaitUntil(GameTableTests.NoModal));
            texts = Texts(Open<GameTableInfoPopup>(GameTableTests.OpenFromActiveTables(0), "ImgTableInfo"));
            Assert.Contains("Paris", texts);
            Assert.Contains("Omaha", texts);
        }

        [Fact]
        public void Hand_history_lists_the_hands_opens_one_with_its_streets_and_goes_back_to_the_list()
        {
            using var app = new AppHarness();
            app.Login();
            var table = OpenTable();
            // The fold ends the player's hand; the server's hand result (5002) goes into the hand history.
            var fold = Field<SubmitImage>(table, "BtnFold");
            Assert.True(WaitUntil(() => fold.IsEnabled));
            app.Server.Push("TURN\t102\tN");
            // The fold is touched only after the TURN push has turned CanCheck off.
            Assert.True(WaitUntil(() => !Field<bool>(table, "CanCheck")));
            Touch(fold);
            Assert.True(WaitUntil(() => Field<ObservableCollection<object>>(table, "HandList").Count == 1));
            // 5001 is pushed after the fold's hand, and the popup opens on it.
            Hands(app, table, 5001);
            var popup = Open<PlayerHandHistory>(table, "ImgHandHistory");

            var handNumber = Field<Label>(popup, "lblHandNumber");
            // The details request carries both the hand id and the table's game id 1.
            Assert.True(WaitUntil(() => handNumber.Text == "Hand Id : 5001"));
            Assert.Contains(app.Server.Received, r => r.StartsWith("POST /api/GetHandDetailsData") && r.Contains("\"HandId\":5001") && r.Contains("\"GameId\":1"));
            // Three streets come back for hand 5001, and index 1 is the flop.
            var streets = Ui(() => Field<ListView>(popup, "LastHandDetailsListView").ItemsSource.Cast<HandHDetails>().ToList());
            Assert.Equal(3, streets.Count);
            var flop = Ui(() =>
            {
                // Builds a row from the list's item template and binds it to the flop street by
                // hand, so its labels and images can be read.
                var cell = (ViewCell)Field<ListView>(popup, "LastHandDetailsListView").ItemTemplate.CreateContent();
                cell.BindingContext = streets[1];
                return cell.View;
            });
            Assert.Contains("Flop", Texts(flop));
            // Skip(2) passes the first two images in the row grid. The third one must be the queen
            // of hearts file.
            Assert.Equal("card_qh.png", Ui(() => File(((Grid)flop).Children.OfType<Image>().Select(i => i.Source).Skip(2).First())));
            var actions = Ui(() => Descendants(flop).OfType<RepeaterView>().Single());
            // The flop carries two actions, and one of them is Bluff's.
            Assert.Equal(2, Ui(() => actions.Children.Count));
            Assert.Contains("Bluff", Texts(actions));

            // The hand history image swaps the details grid for the list grid. Tapping row 1 loads
            // 5002, the fold's hand, and swaps the grids back.
            Touch(Field<SubmitImage>(popup, "OnClickHandHistoryImage"));
            Assert.True(Ui(() => Field<Grid>(popup, "HandHistoryListGrid").IsVisible && !Field<Grid>(popup, "LastHandDetails").IsVisible));
            Ui(() => Field<ListView>(popup, "HandHistoryListview").NotifyRowTapped(1, null));
            Assert.True(WaitUntil(() => handNumber.Text == "Hand Id : 5002"));
            Assert.True(Ui(() => Field<Grid>(popup, "LastHandDetails").IsVisible && !Field<Grid>(popup, "HandHistoryListGrid").IsVisible));
            Assert.Contains(app.Server.Received, r => r.StartsWith("POST /api/GetHandDetailsData") && r.Contains("\"HandId\":5002"));

            // Going to the list and then touching return brings the details grid back.
            Touch(Field<SubmitImage>(popup, "OnClickHandHistoryImage"));
            Touch(Field<SubmitImage>(popup, "OnClickReturnImage"));
            Assert.True(Ui(() => Field<Grid>(popup, "LastHandDetails").IsVisible));
        }

        [Fact]
        public void A_tournament_tables_hand_history_asks_for_the_tournaments_hand()
        {
            using var app = new AppHarness();
            app.Login();
            var table = GameTableTests.OpenTourneyTable();
            // The part of the table key before the dash, 501, is the tournament id that the popup
            // shows and sends.
            app.Server.Push("HAND\t501-7\t{\"HandNumber\":7101,\"PlayerName\":\"Ace\"}");
            Assert.True(WaitUntil(() => Field<ObservableCollection<object>>(table, "HandList").Count == 1));
            var popup = Open<PlayerHandHistory>(table, "ImgHandHistory");

            Assert.True(WaitUntil(() => Field<Label>(popup, "lblHandNumber").Text == "Hand Id : 7101"));
            Assert.Equal("Tour ID:501", Ui(() => Field<Label>(popup, "lblTourId").Text));
            Assert.True(Ui(() => Field<Label>(popup, "lblTourId").IsVisible));
            // Tournament tables ask for details from the tournament endpoint, not from
            // GetHandDetailsData.
            Assert.Contains(app.Server.Received, r => r.StartsWith("POST /api/GetTourneyHandDetailsData") && r.Contains("\"TournamentId\":501"));
        }

        [Fact]
        public void A_hand_that_fails_to_load_removes_the_loader()
        {
            using var app = new AppHarness();
            app.Login();
            var table = OpenTable();
            // 5003's log has no start entry.
            Hands(app, table, 5003);
            var popup = Open<PlayerHandHistory>(table, "ImgHandHistory");
            // Waits until the request for 5003 has reached the server before checking the loader.
            Assert.True(app.Server.WaitFor(r => r.StartsWith("POST /api/GetHandDetailsData") && r.Contains("\"HandId\":5003")));
            // The loader must hide even when the hand's details cannot be shown.
            Assert.True(WaitUntil(() => !Field<View>(popup, "PageLoader").IsVisible));
        }

        [Fact]
        public void Hand_replayer_searches_by_dates_game_and_result_and_opens_a_hand()
        {
            using var app = new AppHarness();
            app.Login();
            var popup = Open<SelectHandForVisualizer>(OpenTable(), "ImgReplayer");
            var calendar = Field<Calendar>(popup, "CalendarCtrl");
            var content = Ui(() => (Grid)Field<Label>(popup, "lblFromDate").Parent);
            // The date boxes are BoxViews with a tap gesture in row 0 of the content grid. Column
            // 0 holds the from date and column 3 the to date.
            View TapArea(int column) => Ui(() => content.Children.OfType<BoxView>().First(b => Grid.GetRow(b) == 0 && Grid.GetColumn(b) == column && b.GestureRecognizers.Any()));

            Tap(TapArea(0));
            Assert.True(Ui(() => calendar.IsVisible));
            // A picked date goes into the label of the box tapped last, in yyyy-MM-dd form, and
            // the calendar hides once the to date is set.
            Ui(() => calendar.SelectDate(new System.DateTime(2024, 5, 1)));
            Tap(TapArea(3));
            Ui(() => calendar.SelectDate(new System.DateTime(2024, 5, 31)));
            Assert.Equal("2024-05-01", Ui(() => Field<Label>(popup, "lblFromDate").Text));
            Assert.Equal("2024-05-31", Ui(() => Field<Label>(popup, "lblToDate").Text));
            Assert.False(Ui(() => calendar.IsVisible));

            Tap(Field<Label>(popup, "lblGameType"));
            var gameTypes = Field<GameTypeList>(popup, "ObjGameTypeList");
            var gameList = Field<ListView>(gameTypes, "ListGameType");
            Assert.True(WaitUntil(() => gameTypes.IsVisible && gameList.ItemsSource != null));
            // Row 0 of the game type list is Texas Hold'em. Tapping it fills the label and hides
            // the list.
            Ui(() => gameList.NotifyRowTapped(0, null));
            Assert.Equal("Texas Hold'em", Ui(() => Field<Label>(popup, "lblGameType").Text));
            Assert.False(Ui(() => gameTypes.IsVisible));

            var search = Field<SubmitImage>(popup, "btnSearch");
            var hands = Field<ListView>(popup, "HandDetailList");
            // The first search, before any result filter is tapped, finds no hands and shows a
            // toast.
            Touch(search);
            Assert.True(WaitUntil(() => PhoneHost.ShownOf("TOAST").Contains("No hands found")));

            // The three result filter images sit in the grid at row 2 of the content, and index 0
            // is Won.
            var filters = Ui(() => content.Children.OfType<Grid>().Single(g => Grid.GetRow(g) == 2).Children.OfType<Image>().ToList());
            Tap(filters[0]);
            // Tapping Won turns its image on and the other two off.
            Assert.Equal(new[] { "VisualizerWonOn.png", "VisualizerLostOff.png", "VisualizerAllOff.png" }, Ui(() => filters.Select(f => File(f.Source)).ToArray()));
            Touch(search);
            // Waits both for the single hand and for the search button to be enabled again after
            // the reply.
            Assert.True(WaitUntil(() => hands.ItemsSource?.Cast<VisualizerHandDetails>().Count() == 1 && search.IsEnabled));
            // The request carries the game id of Texas Hold'em, the WON filter and the logged-in
            // user's id 101.
            Assert.Contains(app.Server.Received, r => r.StartsWith("POST /api/SearchVisualizerHands") && r.Contains("\"GameId\":1") && r.Contains("\"HandType\":\"WON\"") && r.Contains("\"UserId\":101"));

            var row = Ui(() => { var cell = (ViewCell)hands.ItemTemplate.CreateContent(); cell.BindingContext = hands.ItemsSource.Cast<object>().First(); return cell.View; });
            // The first two labels of a result row are the hand id and the player's name.
            Assert.Equal(new[] { "5001", "Ace" }, Texts(row).Take(2));
            Ui(() => hands.NotifyRowTapped(0, null));
            Assert.True(WaitUntil(() => TopPopup is PlayerHandHistory));
            // Tapping a found hand opens its hand history and asks for 5001 with game id 1.
            Assert.True(app.Server.WaitFor(r => r.StartsWith("POST /api/GetHandDetailsData") && r.Contains("\"HandId\":5001") && r.Contains("\"GameId\":1")));
        }

        [Fact]
        public void Another_players_figures_come_from_the_server_and_his_note_and_mute_are_kept_for_him_only()
        {
            using var app = new AppHarness();
            app.Login();
            var table = OpenTable();
            var popup = OpenSeat<ShowOtherProfileData>(table, "Bluff");
            // The wait on 1,234 covers the server reply, so 27.5 % can be checked at once.
            Assert.True(WaitUntil(() => Texts(popup).Contains("1,234")));
            Assert.Contains("27.5 %", Texts(popup));

            // Tick3 picks a color, and the note typed here is longer than the one stored below.
            Tap(Field<Image>(popup, "Tick3"));
            Ui(() => Field<Entry>(popup, "ColorNote").Text = "Nit, plays only aces and kings; bluffs river");
            Tap(Field<CSTCheckBox>(popup, "chkMutePlayer"));
            // The avatar background follows the picked color.
            Assert.Equal("AvatarBlue", Ui(() => File(Field<Image>(popup, "BG_PlayerAvatar").Source)));
            Tap(Field<Image>(popup, "ImgClosePopup"));
            Assert.True(WaitUntil(() => TopPopup == null));
            // Once the popup closes, the seat label takes the picked color.
            Assert.Equal(Color.FromHex("#00abe1"), Ui(() => Seat(table, "Bluff").TextColor));
            CrossSettings.Reload();
            // The note is stored under player id 205 with the color, the text only up to "kings"
            // and the mute flag, and is read back after the settings reload.
            Assert.Contains("\"205\":{\"PlayerColorCode\":\"#00abe1\",\"PlayerTagText\":\"Nit, plays only aces and kings\",\"IsMutePlayer\":true}", SettingsImplementationChanges.PlayerNoteData);

            // Reopening the profile shows the stored color, note and mute for 205.
            popup = OpenSeat<ShowOtherProfileData>(table, "Bluff");
            Assert.Equal(1, Ui(() => Field<Image>(popup, "Tick3").Opacity));
            Assert.Equal("Nit, plays only aces and kings", Ui(() => Field<Entry>(popup, "ColorNote").Text));
            Assert.True(Ui(() => Field<CSTCheckBox>(popup, "chkMutePlayer").IsChecked));
            Tap(Field<Image>(popup, "ImgClosePopup"));
            Assert.True(WaitUntil(() => TopPopup == null));

            // A new player, id 206, is seated with nothing stored for him. His popup opens at the
            // defaults, and closing it stores no entry and leaves his seat white.
            app.Server.Push("SEAT\t102\t3\t206\tShark\tavatar6");
            popup = OpenSeat<ShowOtherProfileData>(table, "Shark");
            Assert.Equal(0, Ui(() => Field<Image>(popup, "Tick3").Opacity));
            Assert.Equal("", Ui(() => Field<Entry>(popup, "ColorNote").Text));
            Assert.False(Ui(() => Field<CSTCheckBox>(popup, "chkMutePlayer").IsChecked));
            Tap(Field<Image>(popup, "ImgClosePopup"));
            Assert.True(WaitUntil(() => TopPopup == null));
            Assert.False(SettingsImplementationChanges.ObjPlayerNote.ContainsKey("206"));
            Assert.Equal(Color.White, Ui(() => Seat(table, "Shark").TextColor));
        }

        [Fact]
        public void Reporting_a_player_reaches_the_server()
        {
            using var app = new AppHarness();
            app.Login();
            var profile = OpenSeat<ShowOtherProfileData>(OpenTable(), "Bluff");
            // The report button is found by its image file name.
            Tap(Ui(() => Descendants(profile).OfType<Image>().Single(i => File(i.Source) == "btnreportplayer")));
            Assert.True(WaitUntil(() => TopPopup is OtherUserComplaintData));
            var report = (OtherUserComplaintData)TopPopup;

            Ui(() => Field<Editor>(report, "txtComplaint").Text = "Insults in the chat");
            Touch(Field<SubmitImage>(report, "ImgSubmit"));
            // Submitting closes only the report popup, so the profile is on top again.
            Assert.True(WaitUntil(() => TopPopup == profile));
            Assert.Contains("Thank you, the club will look into it", PhoneHost.ShownOf("TOAST"));
            // The complaint names player 205 as a string id.
            Assert.Contains(app.Server.Received, r => r.StartsWith("POST /api/SendPlayerComplaint") && r.Contains("\"ComplaintUserId\":\"205\"") && r.Contains("Insults in the chat"));
        }

        [Fact]
        public void An_emoji_thrown_at_another_player_goes_to_the_table_and_closes_the_profile()
        {
            using var app = new AppHarness();
            app.Login();
            var popup = OpenSeat<ShowOtherProfileData>(OpenTable(), "Bluff");
            var emojis = Field<DLToolkit.Forms.Controls.FlowListView>(popup, "EmojiItemList");

            // Index 1 picks the second emoji. The tab-separated message names table 102 and ends
            // with an empty field, where an own emoji ends with ISOWNEMOJI.
            Ui(() => emojis.SendFlowItemTapped(emojis.FlowItemsSource[1]));
            Assert.True(app.Server.WaitFor(r => r == "EMOJI\t102\t2\tEmoji2\t"));
            Assert.True(WaitUntil(() => TopPopup == null));
        }

        [Fact]
        public void Own_profile_shows_the_servers_figures_and_hands_an_own_emoji_to_the_table()
        {
            using var app = new AppHarness();
            app.Login();
            var popup = OpenSeat<ShowOwnProfileData>(OpenTable(), "Ace");
            // The wait on 4,321 covers the server reply before the name and the 40 are checked.
            Assert.True(WaitUntil(() => Texts(popup).Contains("4,321")));
            Assert.Contains("Ace", Texts(popup));
            Assert.Contains("40", Texts(popup));

            var emojis = Field<DLToolkit.Forms.Controls.FlowListView>(popup, "OwnEmojiItemList");
            Ui(() => emojis.SendFlowItemTapped(emojis.FlowItemsSource[0]));
            // Sending the emoji also closes the profile popup.
            Assert.True(app.Server.WaitFor(r => r == "EMOJI\t102\t1\tOwnEmoji1\tISOWNEMOJI"));
            Assert.True(WaitUntil(() => TopPopup == null));
        }

        [Fact]
        public void Own_avatar_changes_to_a_default_one_or_a_camera_or_gallery_photo()
        {
            using var app = new AppHarness();
            app.Login();
            var popup = OpenSeat<ShowOwnProfileData>(OpenTable(), "Ace");
            var avatar = Field<Image>(popup, "ImgPlayerAvatar");
            PopupPage OpenAvatars()
            {
                Tap(avatar);
                Assert.True(WaitUntil(() => TopPopup is SetPlayerAvatarPopup));
                return TopPopup;
            }

            var avatars = Field<DLToolkit.Forms.Controls.FlowListView>(OpenAvatars(), "DefaultAvatarList");
            // The third default avatar is tapped twice in one step. The avatar popup then closes,
            // the profile shows Avatar3.png and the choice is saved as Avatar3.
            Ui(() => { avatars.SendFlowItemTapped(avatars.FlowItemsSource[2]); avatars.SendFlowItemTapped(avatars.FlowItemsSource[2]); });
            Assert.True(WaitUntil(() => TopPopup == popup && File(avatar.Source) == "Avatar3.png"));
            Assert.Contains(app.Server.Received, r => r.StartsWith("POST /api/SavePlayerAvatar") && r.Contains("\"AvatarName\":\"Avatar3\""));

            string photo = System.IO.Path.GetTempFileName();
            // The three bytes are AQID in base64, which lets the upload body be matched below.
            System.IO.File.WriteAllBytes(photo, new byte[] { 1, 2, 3 });
            // NextPick is set once, so both the camera and the gallery return this file.
            Phone.PhoneImagePicker.NextPick = photo;
            foreach (string icon in new[] { "CameraIcon", "GallryIcon" })
            {
                var avatarPopup = OpenAvatars();
                Tap(Ui(() => Descendants(avatarPopup).OfType<Image>().Single(i => File(i.Source) == icon)));
                Assert.True(WaitUntil(() => TopPopup == popup));
            }
            Assert.Equal(new[] { "camera", "gallery" }, PhoneHost.ShownOf("PICKER").ToArray());
            // Two uploads must arrive, one for each icon.
            Assert.True(app.Server.WaitFor(r => app.Server.Received.Count(x => x.StartsWith("POST /api/UploadProfileImage") && x.Contains("\"ProfileImage\":\"AQID\"")) == 2));
            // After the uploads the avatar shows the file the server names.
            Assert.True(WaitUntil(() => File(avatar.Source) == "upload101.png"));
        }

        [Fact]
        public void A_play_money_user_cannot_change_the_avatar()
        {
            using var app = new AppHarness();
            app.Login("play@ralribex.test", "secret2");
            var table = OpenTable();
            // Seats the play money user with id 102 as Rookie, in the same message form as the
            // SEAT push for Shark.
            app.Server.Push("SEAT\t102\t4\t102\tRookie\tavatar1");
            var popup = OpenSeat<ShowOwnProfileData>(table, "Rookie");
            Tap(Field<Image>(popup, "ImgPlayerAvatar"));
            // The wait must run out with the profile still on top, because no avatar popup opens.
            Assert.False(PhoneHost.WaitUntil(() => TopPopup != popup, 500));
        }

        [Fact]
        public void Exit_in_a_hand_asks_first_cancel_keeps_the_table_and_exit_sends_EXITTABLE()
        {
            using var app = new AppHarness();
            app.Login();
            var table = OpenTable();
            // An enabled fold button marks the player as in a hand, and the popup's warning text
            // depends on that.
            Assert.True(WaitUntil(() => Field<SubmitImage>(table, "BtnFold").IsEnabled));

            var popup = Open<TableExitPopup>(table, "ImgExit");
            Assert.Equal("You are in the middle of a hand.\n Are you sure want to leave the table.", Ui(() => Field<Label>(popup, "TableExitMessage").Text));
            Touch(Field<SubmitImage>(popup, "ImgCancel"));
            Assert.True(WaitUntil(() => TopPopup == null));
            Assert.DoesNotContain(app.Server.Received, r => r.StartsWith("EXITTABLE"));
            // Cancel sends nothing and leaves the table as the top modal page.
            Assert.Equal(table, Ui(() => Application.Current.MainPage.Navigation.ModalStack.LastOrDefault()));

            popup = Open<TableExitPopup>(table, "ImgExit");
            Touch(Field<SubmitImage>(popup, "ImgExit"));
            // Exit sends EXITTABLE with the table id, closes the table and its popup and empties
            // the active game list.
            Assert.True(app.Server.WaitFor(r => r == "EXITTABLE\t102"));
            Assert.True(WaitUntil(() => GameTableTests.NoModal() && TopPopup == null));
            Assert.Empty(Ui(() => ModCommon.ActiveGameList));
        }

        [Fact]
        public void Tournament_info_shows_the_servers_figures_and_the_players_rank()
        {
            using var app = new AppHarness();
            app.Login();
            var table = GameTableTests.OpenTourneyTable();
            // MyRank must read "Rank 4" before the popup opens, which matches the My Position row
            // checked below.
            Assert.True(WaitUntil(() => Field<string>(table, "MyRank") == "Rank 4"));
            var popup = Open<TourneyInfo>(table, "ImgTourneyInfo");
            var list = Field<ListView>(popup, "TourneyInfoList");
            Assert.True(WaitUntil(() => list.ItemsSource != null));
            var rows = Ui(() => list.ItemsSource.Cast<TourneyListClass>().ToDictionary(r => r.HeaderName, r => r.Value));
            // Twelve rows, keyed by their header text with its trailing colon and space.
            Assert.Equal(12, rows.Count);
            Assert.Equal("501", rows["Tournament ID : "]);
            Assert.Equal("200/400", rows["Current Level : "]);
            Assert.Equal("4", rows["My Position : "]);
            // The tournament id goes out as the string "501", unlike the number sent as
            // TournamentId by the hand history.
            Assert.Contains(app.Server.Received, r => r.StartsWith("POST /api/GetTourneyInfoData") && r.Contains("\"TourId\":\"501\""));
        }
    }
}
