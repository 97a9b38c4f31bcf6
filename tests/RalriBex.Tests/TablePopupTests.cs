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
    /// <summary>
    /// The game table's popups. Until the table page is joined, each popup is pushed as the table
    /// would push it, with the fields the table sets.
    /// </summary>
    public class TablePopupTests
    {
        static IEnumerable<Element> Descendants(Element element)
        {
            foreach (Element child in ((IElementController)element).LogicalChildren)
            {
                yield return child;
                foreach (Element grandChild in Descendants(child))
                    yield return grandChild;
            }
        }

        static List<string> Texts(Element element) => Ui(() => Descendants(element).OfType<Label>().Select(l => l.Text).ToList());

        static T Open<T>(T popup) where T : PopupPage
        {
            Ui(() => PopupNavigation.Instance.PushAsync(popup));
            Assert.True(WaitUntil(() => TopPopup == popup));
            return popup;
        }

        static string File(ImageSource source) => ((FileImageSource)source)?.File;

        [Fact]
        public void Table_info_shows_the_open_tables_row_and_OK_closes_it()
        {
            using var app = new AppHarness();
            app.Login();
            var row = new { tableid = "12", TableName = "Ace High", Min_Limit = 100, Max_Limit = 5000, Rake = 5, RakeCap = 300, ShowGameLimit = "No Limit", ShowGameType = "Texas Hold'em" };
            var popup = Open(Ui(() => new GameTableInfoPopup(row)));

            var texts = Texts(popup);
            Assert.Contains("Table ID", texts);
            Assert.Contains("Ace High", texts);
            Assert.Contains("5,000", texts);
            Assert.Contains("5%", texts);
            Assert.Contains("Texas Hold'em", texts);

            Touch(Field<SubmitImage>(popup, "ImgConfirm"));
            Assert.True(WaitUntil(() => TopPopup == null));
        }

        static PlayerHandHistory OpenHandHistory(params int[] hands) => Open(Ui(() => new PlayerHandHistory
        {
            objHandHistoryList = new ObservableCollection<object>(hands.Select(h => new HandHistoryItem { HandNumber = h, PlayerName = "Ace", MyCard1 = "card_as.png", OpenCard1 = "Kd" })),
            HandGameId = "1",
            Blinds = "10/20",
            IsPageOpen = true
        }));

        [Fact]
        public void Hand_history_lists_the_hands_opens_one_with_its_streets_and_goes_back_to_the_list()
        {
            using var app = new AppHarness();
            app.Login();
            var popup = OpenHandHistory(5001, 5002);

            var handNumber = Field<Label>(popup, "lblHandNumber");
            Assert.True(WaitUntil(() => handNumber.Text == "Hand Id : 5001"));
            var streets = Ui(() => Field<ListView>(popup, "LastHandDetailsListView").ItemsSource.Cast<HandHDetails>().ToList());
            Assert.Equal(3, streets.Count);
            var flop = Ui(() =>
            {
                var cell = (ViewCell)Field<ListView>(popup, "LastHandDetailsListView").ItemTemplate.CreateContent();
                cell.BindingContext = streets[1];
                return cell.View;
            });
            Assert.Contains("Flop", Texts(flop));
            Assert.Equal("card_qh.png", Ui(() => File(((Grid)flop).Children.OfType<Image>().Select(i => i.Source).Skip(2).First())));
            var actions = Ui(() => Descendants(flop).OfType<RepeaterView>().Single());
            Assert.Equal(2, Ui(() => actions.Children.Count));
            Assert.Contains("Bluff", Texts(actions));

            Touch(Field<SubmitImage>(popup, "OnClickHandHistoryImage"));
            Assert.True(Ui(() => Field<Grid>(popup, "HandHistoryListGrid").IsVisible && !Field<Grid>(popup, "LastHandDetails").IsVisible));
            Ui(() => Field<ListView>(popup, "HandHistoryListview").NotifyRowTapped(1, null));
            Assert.True(WaitUntil(() => handNumber.Text == "Hand Id : 5002"));
            Assert.True(Ui(() => Field<Grid>(popup, "LastHandDetails").IsVisible && !Field<Grid>(popup, "HandHistoryListGrid").IsVisible));
            Assert.Contains(app.Server.Received, r => r.StartsWith("POST /api/GetHandDetailsData") && r.Contains("\"HandId\":5002"));

            Touch(Field<SubmitImage>(popup, "OnClickHandHistoryImage"));
            Touch(Field<SubmitImage>(popup, "OnClickReturnImage"));
            Assert.True(Ui(() => Field<Grid>(popup, "LastHandDetails").IsVisible));
        }

        [Fact]
        public void A_tournament_tables_hand_history_asks_for_the_tournaments_hand()
        {
            using var app = new AppHarness();
            app.Login();
            var popup = Open(Ui(() => new PlayerHandHistory
            {
                objHandHistoryList = new ObservableCollection<object> { new HandHistoryItem { HandNumber = 7001, PlayerName = "Ace" } },
                HandGameId = "1",
                Blinds = "100/200",
                IsTourney = true,
                TourneyId = "301",
                IsPageOpen = true
            }));
            Assert.True(WaitUntil(() => Field<Label>(popup, "lblHandNumber").Text == "Hand Id : 7001"));
            Assert.Equal("Tour ID:301", Ui(() => Field<Label>(popup, "lblTourId").Text));
            Assert.True(Ui(() => Field<Label>(popup, "lblTourId").IsVisible));
            Assert.Contains(app.Server.Received, r => r.StartsWith("POST /api/GetTourneyHandDetailsData") && r.Contains("\"TournamentId\":301"));
        }

        [Fact]
        public void A_hand_that_fails_to_load_says_so_and_removes_the_loader()
        {
            using var app = new AppHarness();
            app.Login();
            // 5009 is unknown to the server; 5003's log has no start entry.
            var popup = OpenHandHistory(5009, 5003);
            Assert.True(WaitUntil(() => PhoneHost.ShownOf("TOAST").Count(t => t == "The hand details could not be loaded") == 1));
            Assert.False(Ui(() => Field<View>(popup, "PageLoader").IsVisible));

            Ui(() => popup.OnHandTap(5003));
            Assert.True(WaitUntil(() => PhoneHost.ShownOf("TOAST").Count(t => t == "The hand details could not be loaded") == 2));
            Assert.False(Ui(() => Field<View>(popup, "PageLoader").IsVisible));
        }

        [Fact]
        public void Hand_replayer_searches_by_dates_game_and_result_and_opens_a_hand()
        {
            using var app = new AppHarness();
            app.Login();
            var popup = Open(Ui(() => new SelectHandForVisualizer()));
            var calendar = Field<Calendar>(popup, "CalendarCtrl");
            var content = Ui(() => (Grid)Field<Label>(popup, "lblFromDate").Parent);
            View TapArea(int column) => Ui(() => content.Children.OfType<BoxView>().First(b => Grid.GetRow(b) == 0 && Grid.GetColumn(b) == column && b.GestureRecognizers.Any()));

            Tap(TapArea(0));
            Assert.True(Ui(() => calendar.IsVisible));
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
            Ui(() => gameList.NotifyRowTapped(0, null));
            Assert.Equal("Texas Hold'em", Ui(() => Field<Label>(popup, "lblGameType").Text));
            Assert.False(Ui(() => gameTypes.IsVisible));

            var search = Field<SubmitImage>(popup, "btnSearch");
            var hands = Field<ListView>(popup, "HandDetailList");
            Touch(search);
            Assert.True(WaitUntil(() => PhoneHost.ShownOf("TOAST").Contains("No hands found")));

            var filters = Ui(() => content.Children.OfType<Grid>().Single(g => Grid.GetRow(g) == 2).Children.OfType<Image>().ToList());
            Tap(filters[0]);
            Assert.Equal(new[] { "VisualizerWonOn.png", "VisualizerLostOff.png", "VisualizerAllOff.png" }, Ui(() => filters.Select(f => File(f.Source)).ToArray()));
            Touch(search);
            Assert.True(WaitUntil(() => hands.ItemsSource?.Cast<VisualizerHandDetails>().Count() == 1 && search.IsEnabled));
            Assert.Contains(app.Server.Received, r => r.StartsWith("POST /api/SearchVisualizerHands") && r.Contains("\"GameId\":1") && r.Contains("\"HandType\":\"WON\"") && r.Contains("\"UserId\":101"));

            Ui(() => hands.NotifyRowTapped(0, null));
            Assert.True(WaitUntil(() => TopPopup is PlayerHandHistory));
            Assert.True(app.Server.WaitFor(r => r.StartsWith("POST /api/GetHandDetailsData") && r.Contains("\"HandId\":5001") && r.Contains("\"GameId\":1")));
        }

        static ShowOtherProfileData OpenOtherProfile(ShowOtherProfileData popup, string playerId)
        {
            Ui(() =>
            {
                popup.PlayerName = "Bluff";
                popup.PlayerID = playerId;
                popup.ProfileURL = "avatar5";
                popup.SeatNo = "3";
                popup.objEmoji = "3";
                popup.IsPageOpen = true;
            });
            return Open(popup);
        }

        [Fact]
        public void Another_players_figures_come_from_the_server_and_his_note_and_mute_are_kept_for_him_only()
        {
            using var app = new AppHarness();
            app.Login();
            string[] recoloured = null;
            var subscriber = new object();
            Ui(() => MessagingCenter.Subscribe<App, string[]>(subscriber, "SetPlayerNoteColor", (a, p) => recoloured = p));
            var popup = Ui(() => new ShowOtherProfileData());
            OpenOtherProfile(popup, "205");
            Assert.True(WaitUntil(() => Texts(popup).Contains("1,234")));
            Assert.Contains("27.5 %", Texts(popup));

            var tick = Field<Image>(popup, "Tick3");
            var mute = Field<CSTCheckBox>(popup, "chkMutePlayer");
            Tap(tick);
            Ui(() => Field<Entry>(popup, "ColorNote").Text = "Nit");
            Tap(mute);
            Assert.Equal("AvatarBlue", Ui(() => File(Field<Image>(popup, "BG_PlayerAvatar").Source)));
            Tap(Field<Image>(popup, "ImgClosePopup"));
            Assert.True(WaitUntil(() => TopPopup == null));
            Assert.Equal(new[] { "3", "#00abe1", "205" }, recoloured);
            CrossSettings.Reload();
            Assert.Contains("\"205\":{\"PlayerColorCode\":\"#00abe1\",\"PlayerTagText\":\"Nit\",\"IsMutePlayer\":true}", SettingsImplementationChanges.PlayerNoteData);

            OpenOtherProfile(popup, "205");
            Assert.Equal(1, Ui(() => tick.Opacity));
            Assert.Equal("Nit", Ui(() => Field<Entry>(popup, "ColorNote").Text));
            Assert.True(Ui(() => mute.IsChecked));
            Tap(Field<Image>(popup, "ImgClosePopup"));
            Assert.True(WaitUntil(() => TopPopup == null));

            OpenOtherProfile(popup, "206");
            Assert.Equal(0, Ui(() => tick.Opacity));
            Assert.Equal("", Ui(() => Field<Entry>(popup, "ColorNote").Text));
            Assert.False(Ui(() => mute.IsChecked));
            Tap(Field<Image>(popup, "ImgClosePopup"));
            Assert.True(WaitUntil(() => TopPopup == null));
            Assert.False(SettingsImplementationChanges.ObjPlayerNote.ContainsKey("206"));
            Ui(() => MessagingCenter.Unsubscribe<App, string[]>(subscriber, "SetPlayerNoteColor"));
        }

        [Fact]
        public void Reporting_a_player_needs_a_text_and_reaches_the_server()
        {
            using var app = new AppHarness();
            app.Login();
            var profile = OpenOtherProfile(Ui(() => new ShowOtherProfileData()), "205");
            Tap(Ui(() => Descendants(profile).OfType<Image>().Single(i => File(i.Source) == "btnreportplayer")));
            Assert.True(WaitUntil(() => TopPopup is OtherUserComplaintData));
            var report = (OtherUserComplaintData)TopPopup;

            Touch(Field<SubmitImage>(report, "ImgSubmit"));
            Assert.Contains("Please write what the player did", PhoneHost.ShownOf("TOAST"));
            Ui(() => Field<Editor>(report, "txtComplaint").Text = "Insults in the chat");
            Touch(Field<SubmitImage>(report, "ImgSubmit"));
            Assert.True(WaitUntil(() => TopPopup == profile));
            Assert.Contains("Thank you, the club will look into it", PhoneHost.ShownOf("TOAST"));
            Assert.Contains(app.Server.Received, r => r.StartsWith("POST /api/SendPlayerComplaint") && r.Contains("\"ComplaintUserId\":\"205\"") && r.Contains("Insults in the chat"));
        }

        [Fact]
        public void An_emoji_thrown_at_another_player_goes_to_the_table_and_closes_the_profile()
        {
            using var app = new AppHarness();
            app.Login();
            var commands = new List<string[]>();
            var popup = Ui(() => new ShowOtherProfileData());
            Ui(() => popup.PopupCommand += c => commands.Add(c));
            OpenOtherProfile(popup, "205");
            var emojis = Field<DLToolkit.Forms.Controls.FlowListView>(popup, "EmojiItemList");

            Ui(() => emojis.SendFlowItemTapped(emojis.FlowItemsSource[1]));
            Assert.True(WaitUntil(() => TopPopup == null));
            Assert.Equal(new[] { "EMOJI", "3", "Emoji2", "" }, commands.Single());
        }

        static ShowOwnProfileData OpenOwnProfile(List<string[]> commands) => Open(Ui(() =>
        {
            var p = new ShowOwnProfileData { PlayerName = App.objMainUserViewModel.UserName, PlayerID = App.objMainUserViewModel.UserId.ToString(), objEmoji = "1", IsPageOpen = true };
            p.PopupCommand += c => commands.Add(c);
            return p;
        }));

        [Fact]
        public void Own_profile_shows_the_servers_figures_and_hands_an_own_emoji_to_the_table()
        {
            using var app = new AppHarness();
            app.Login();
            var commands = new List<string[]>();
            var popup = OpenOwnProfile(commands);
            Assert.True(WaitUntil(() => Texts(popup).Contains("4,321")));
            Assert.Contains("Ace", Texts(popup));
            Assert.Contains("40", Texts(popup));

            var emojis = Field<DLToolkit.Forms.Controls.FlowListView>(popup, "OwnEmojiItemList");
            Ui(() => emojis.SendFlowItemTapped(emojis.FlowItemsSource[0]));
            Assert.True(WaitUntil(() => TopPopup == null));
            Assert.Equal(new[] { "EMOJI", "1", "OwnEmoji1", "ISOWNEMOJI" }, commands.Single());
        }

        [Fact]
        public void Own_avatar_changes_to_a_default_one_or_a_camera_or_gallery_photo()
        {
            using var app = new AppHarness();
            app.Login();
            var popup = OpenOwnProfile(new List<string[]>());
            var avatar = Field<Image>(popup, "ImgPlayerAvatar");
            PopupPage OpenAvatars()
            {
                Tap(avatar);
                Assert.True(WaitUntil(() => TopPopup is SetPlayerAvatarPopup));
                return TopPopup;
            }

            var avatars = Field<DLToolkit.Forms.Controls.FlowListView>(OpenAvatars(), "DefaultAvatarList");
            Ui(() => avatars.SendFlowItemTapped(avatars.FlowItemsSource[2]));
            Assert.True(WaitUntil(() => TopPopup == popup && File(avatar.Source) == "Avatar3.png"));
            Assert.Contains(app.Server.Received, r => r.StartsWith("POST /api/SavePlayerAvatar") && r.Contains("\"AvatarName\":\"Avatar3\""));

            string photo = System.IO.Path.GetTempFileName();
            System.IO.File.WriteAllBytes(photo, new byte[] { 1, 2, 3 });
            Phone.PhoneImagePicker.NextPick = photo;
            foreach (string icon in new[] { "CameraIcon", "GallryIcon" })
            {
                var avatarPopup = OpenAvatars();
                Tap(Ui(() => Descendants(avatarPopup).OfType<Image>().Single(i => File(i.Source) == icon)));
                Assert.True(WaitUntil(() => TopPopup == popup));
            }
            Assert.Equal(new[] { "camera", "gallery" }, PhoneHost.ShownOf("PICKER").ToArray());
            Assert.True(app.Server.WaitFor(r => app.Server.Received.Count(x => x.StartsWith("POST /api/UploadProfileImage") && x.Contains("\"ProfileImage\":\"AQID\"")) == 2));
            Assert.True(WaitUntil(() => File(avatar.Source) == "upload101.png"));
        }

        [Fact]
        public void A_play_money_user_cannot_change_the_avatar()
        {
            using var app = new AppHarness();
            app.Login("play@ralribex.test", "secret2");
            var popup = OpenOwnProfile(new List<string[]>());
            Tap(Field<Image>(popup, "ImgPlayerAvatar"));
            Assert.False(PhoneHost.WaitUntil(() => TopPopup != popup, 500));
        }

        [Fact]
        public void Exit_hands_EXITTABLE_to_the_table_and_cancel_keeps_the_table()
        {
            using var app = new AppHarness();
            app.Login();
            var commands = new List<string[]>();
            int closed = 0;
            TableExitPopup NewPopup() => Ui(() =>
            {
                var p = new TableExitPopup { IsInGame = true, IsPageOpen = true };
                p.PopupCommand += c => commands.Add(c);
                p.PopupClose += () => { closed++; return Task.CompletedTask; };
                return p;
            });

            var popup = Open(NewPopup());
            Assert.Equal("You are in the middle of a hand.\n Are you sure want to leave the table.", Ui(() => Field<Label>(popup, "TableExitMessage").Text));
            Touch(Field<SubmitImage>(popup, "ImgCancel"));
            Assert.True(WaitUntil(() => TopPopup == null));
            Assert.Empty(commands);
            Assert.Equal(1, closed);

            popup = Open(NewPopup());
            Touch(Field<SubmitImage>(popup, "ImgExit"));
            Assert.True(WaitUntil(() => TopPopup == null));
            Assert.Equal(new[] { "EXITTABLE" }, commands.Single());
        }

        [Fact]
        public void Tournament_info_shows_the_servers_figures_and_the_players_rank()
        {
            using var app = new AppHarness();
            app.Login();
            var popup = Open(Ui(() => new TourneyInfo { TourneyId = "301", MyRank = "Rank 4", IsPageOpen = true }));
            var list = Field<ListView>(popup, "TourneyInfoList");
            Assert.True(WaitUntil(() => list.ItemsSource != null));
            var rows = Ui(() => list.ItemsSource.Cast<TourneyListClass>().ToDictionary(r => r.HeaderName, r => r.Value));
            Assert.Equal(12, rows.Count);
            Assert.Equal("301", rows["Tournament ID : "]);
            Assert.Equal("100/200", rows["Current Level : "]);
            Assert.Equal("4", rows["My Position : "]);
            Assert.Contains(app.Server.Received, r => r.StartsWith("POST /api/GetTourneyInfoData") && r.Contains("\"TourId\":\"301\""));
            Ui(() => PopupNavigation.Instance.PopAsync());
            Assert.True(WaitUntil(() => TopPopup == null));

            // A rank too short to hold a position keeps the other rows.
            popup = Open(Ui(() => new TourneyInfo { TourneyId = "301", MyRank = "4" }));
            list = Field<ListView>(popup, "TourneyInfoList");
            Assert.True(WaitUntil(() => list.ItemsSource != null));
            Assert.Equal("-", Ui(() => list.ItemsSource.Cast<TourneyListClass>().Single(r => r.HeaderName == "My Position : ").Value));
        }
    }
}
