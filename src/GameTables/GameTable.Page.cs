/*
 * Runs one game table as a page: the constructor builds the layout in code, wires the chat box and
 * three overlays to SendTableCommand, subscribes to the shared socket's ServerMessage and sends
 * JOINTABLE. Outgoing commands go through SendTableCommand, which inserts the table id after the
 * command name. Incoming lines go through OnServerMessage, which drops lines for other tables and
 * updates the seats, the fold button, the hand list and the overlays. OpenTable creates and caches
 * tables, ShowTable shows CurrentTable, and CloseTable removes a table from the list and
 * unsubscribes it.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using RalriBex.Models;
using RalriBex.UtilityClasses;
using RalriBex.Views.ActionButton;
using RalriBex.Views.Cashier;
using RalriBex.Views.Chat;
using RalriBex.Views.CocossharpGameTable.POPUPPAGES;
using RalriBex.Views.GameTables.SubViews;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace RalriBex.Views.GameTables
{
    /// <summary>One open table (kept in ModCommon.ActiveGameList by table id), shown as a modal page.</summary>
    public partial class GameTable : ContentPage, IDisposable
    {
        /// <summary>The table the lobby handed on last: the one "ShowTableGameTable" shows.</summary>
        static GameTable CurrentTable;

        Grid MainGridLayout;
        /// <summary>
        /// OnServerMessage treats a non-null DealCards1 as the sign that all ten deal cards already
        /// exist.
        /// </summary>
        Image DealCards1, DealCards2, DealCards3, DealCards4, DealCards5, DealCards6, DealCards7, DealCards8, DealCards9, DealCards10;
        Label lblTableName;
        StackLayout SeatsLayout;
        /// <summary>
        /// Each one is built by TableButton, which routes Completed to its handler.
        /// </summary>
        SubmitImage ImgTableInfo, ImgHandHistory, ImgReplayer, ImgTourneyInfo, ImgExit, ImgChat, BtnFold;
        /// <summary>
        /// Overlays added by Overlay in CreateTableLayout; each starts hidden and is shown by its
        /// server line, or by DISCONNECTED for ObjCloseGameTableView.
        /// </summary>
        CloseGameTableView ObjCloseGameTableView;
        TournamentWinnerView ObjTournamentWinnerView;
        TourneyAddOnRebuyView ObjTourneyAddOnRebuyView;
        TourneyDealDetailsView ObjTourneyDealDetailsView;
        /// <summary>
        /// One chat popup per table, kept for the table's lifetime, so chat lines that arrive while
        /// the popup is closed still go to it; it is disposed with the table.
        /// </summary>
        ChatBox ObjChatBox;
        ImageSource tableImage, tableDealCard;

        /// <summary>True when the player may check on this turn: folding then asks first.</summary>
        bool CanCheck;

        /// <summary>True from the deal until the player's hand ends (he folds, or the hand's result comes).</summary>
        bool IsInGame;

        /// <summary>The player's rank in the tournament, as the server last sent it ("Rank 4").</summary>
        string MyRank;

        /// <summary>The player's finished hands at this table, the last one first.</summary>
        ObservableCollection<object> HandList = new ObservableCollection<object>();

        /// <summary>The row the table was opened for.</summary>
        public object TableData { get; }

        /// <summary>The table id, "tournamentId-tableId" for a tournament table, as the socket lines carry it.</summary>
        public string TableId { get; }

        /// <summary>The tournament of a tournament table, else null.</summary>
        public string TourneyId => TableId.Contains("-") ? TableId.Split('-')[0] : null;

        /// <summary>
        /// Raises PropertyChanged, so the table image, bound to this property with the page as
        /// binding context, swaps when the theme changes.
        /// </summary>
        public ImageSource TableImage { get => tableImage; set { tableImage = value; OnPropertyChanged(); } }

        /// <summary>The card back the deal cards show.</summary>
        public ImageSource TableDealCard { get => tableDealCard; set { tableDealCard = value; OnPropertyChanged(); } }

        public GameTable(object tableData, string tableId)
        {
            TableData = tableData;
            TableId = tableId;
            // Runs before BindingContext and the layout are set, so the images are already in
            // place when CreateTableLayout's bindings attach.
            SetTableTheme();
            BindingContext = this;
            CreateTableLayout();
            // A ring-game row names the table with TableName; other rows use DisplayTableName, or
            // DisplayTournamentName when that is null. The dynamic calls resolve these members at
            // run time.
            lblTableName.Text = tableData is RingGameTable ? ((dynamic)tableData).TableName : ((dynamic)tableData).DisplayTableName ?? ((dynamic)tableData).DisplayTournamentName;

            // Created after the layout, because the constructor wires its ChatCommand to
            // SendTableCommand alongside the overlays' PopupCommand.
            ObjChatBox = new ChatBox();
            ObjChatBox.ChatCommand += SendTableCommand;
            ObjCloseGameTableView.PopupCommand += SendTableCommand;
            ObjTourneyAddOnRebuyView.PopupCommand += SendTableCommand;
            ObjTourneyDealDetailsView.PopupCommand += SendTableCommand;

            // Subscribes before JOINTABLE goes out, so lines that answer the join find the handler
            // in place; Dispose removes this handler.
            App.objMainUserViewModel.ServerMessage += OnServerMessage;
            // The socket line is tab-separated and ends with a newline, e.g. "JOINTABLE\t12\n", or
            // "JOINTABLE\t5-12\n" for a tournament table.
            App.objMainUserViewModel.objAsyncSocketClient.SendCommand.Execute("JOINTABLE\t" + TableId + "\n");
        }

        /// <summary>
        /// Three rows: a 50-unit top bar, the table area taking the rest, and a 60-unit bottom bar.
        /// The table image, deal-card grid and seats all share the middle cell, with later children
        /// drawn over earlier ones.
        /// </summary>
        void CreateTableLayout()
        {
            var root = new Grid { RowSpacing = 0, ColumnSpacing = 0, BackgroundColor = Color.FromHex("#0B1A12") };
            root.RowDefinitions.Add(new RowDefinition { Height = 50 });
            root.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            root.RowDefinitions.Add(new RowDefinition { Height = 60 });

            lblTableName = new Label { TextColor = Color.White, FontSize = 18, VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.StartAndExpand };
            ImgTableInfo = TableButton("Info", OnTableInfoClick);
            ImgHandHistory = TableButton("Hands", OnHandHistoryClick);
            ImgReplayer = TableButton("Replayer", OnReplayerClick);
            ImgTourneyInfo = TableButton("Tourney", OnTourneyInfoClick);
            // The tournament button appears only when the table id carries a tournament prefix.
            ImgTourneyInfo.IsVisible = TourneyId != null;
            ImgExit = TableButton("Exit", OnExitClick);
            var topBar = new StackLayout { Orientation = StackOrientation.Horizontal, Padding = new Thickness(10, 5), Children = { lblTableName, ImgTableInfo, ImgHandHistory, ImgReplayer, ImgTourneyInfo, ImgExit } };
            root.Children.Add(topBar, 0, 0);

            var table = new Image { Aspect = Aspect.AspectFit };
            table.SetBinding(Image.SourceProperty, nameof(TableImage));
            root.Children.Add(table, 0, 1);
            // The deal cards start centred over both rows of column 0, where DealCards puts them.
            MainGridLayout = new Grid { RowSpacing = 0, ColumnSpacing = 0 };
            MainGridLayout.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            MainGridLayout.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            root.Children.Add(MainGridLayout, 0, 1);
            // The seated players; a tap on one opens his profile.
            SeatsLayout = new StackLayout { Orientation = StackOrientation.Horizontal, VerticalOptions = LayoutOptions.Start, HorizontalOptions = LayoutOptions.Center };
            root.Children.Add(SeatsLayout, 0, 1);

            ImgChat = TableButton("Chat", OnChatClick);
            BtnFold = TableButton("Fold", OnFoldClick);
            // Disabled until a TURN line arrives for this table; SendTableCommand disables it
            // again after FOLD.
            BtnFold.IsEnabled = false;
            var bottomBar = new StackLayout { Orientation = StackOrientation.Horizontal, Padding = new Thickness(10, 5), Children = { ImgChat, BtnFold } };
            root.Children.Add(bottomBar, 0, 2);

            // The overlays are added last, so they sit above everything else and span all three
            // rows.
            ObjCloseGameTableView = Overlay(root, new CloseGameTableView());
            ObjTournamentWinnerView = Overlay(root, new TournamentWinnerView());
            ObjTourneyAddOnRebuyView = Overlay(root, new TourneyAddOnRebuyView());
            ObjTourneyDealDetailsView = Overlay(root, new TourneyDealDetailsView());
            Content = root;
        }

        /// <summary>
        /// The handler receives the button itself instead of the touch arguments; RegularScale 1
        /// and PressedScale 0.9 make the button shrink to 90% while pressed.
        /// </summary>
        static SubmitImage TableButton(string text, Action<SubmitImage> onClick)
        {
            var button = new SubmitImage { RegularSource = "BtnBlank", LabelText = text, WidthRequest = 100, HeightRequest = 40, RegularScale = 1, PressedScale = 0.9 };
            button.Completed += (sender, args) => onClick(button);
            return button;
        }

        /// <summary>An overlay covers the whole table and stays hidden until the server's line for it.</summary>
        static T Overlay<T>(Grid root, T view) where T : View
        {
            view.IsVisible = false;
            root.Children.Add(view, 0, 0);
            // Row 0 with a span of 3 covers the top bar, the table area and the bottom bar.
            Grid.SetRowSpan(view, 3);
            return view;
        }

        #region Buttons

        async void OnTableInfoClick(SubmitImage sender)
        {
            try
            {
                await PopupNavigation.Instance.PushAsync(new GameTableInfoPopup(TableData));
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTable-OnTableInfoClick " + ex.Message);
            }
        }

        async void OnHandHistoryClick(SubmitImage sender)
        {
            try
            {
                // GameID and Blinds are read from the lobby row at run time through dynamic; a row
                // without them throws, and the error is logged below.
                var handHistory = new PlayerHandHistory
                {
                    objHandHistoryList = HandList,
                    HandGameId = ((dynamic)TableData).GameID.ToString(),
                    Blinds = ((dynamic)TableData).Blinds.ToString(),
                    IsTourney = TourneyId != null,
                    TourneyId = TourneyId,
                    IsPageOpen = true
                };
                await PopupNavigation.Instance.PushAsync(handHistory);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTable-OnHandHistoryClick " + ex.Message);
            }
        }

        async void OnReplayerClick(SubmitImage sender)
        {
            try
            {
                await PopupNavigation.Instance.PushAsync(new SelectHandForVisualizer());
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTable-OnReplayerClick " + ex.Message);
            }
        }

        async void OnTourneyInfoClick(SubmitImage sender)
        {
            try
            {
                // MyRank holds whatever the last RANK line set, or null before any RANK line has
                // arrived.
                await PopupNavigation.Instance.PushAsync(new TourneyInfo { TourneyId = TourneyId, MyRank = MyRank, IsPageOpen = true });
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTable-OnTourneyInfoClick " + ex.Message);
            }
        }

        async void OnExitClick(SubmitImage sender)
        {
            try
            {
                // IsInGame tells the exit popup whether a hand is in progress; its command comes
                // back through SendTableCommand.
                var exitPopup = new TableExitPopup { IsInGame = IsInGame, IsPageOpen = true };
                exitPopup.PopupCommand += SendTableCommand;
                await PopupNavigation.Instance.PushAsync(exitPopup);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTable-OnExitClick " + ex.Message);
            }
        }

        /// <summary>One's own seat opens the own profile, another player's seat his profile; their emojis go out for that seat.</summary>
        async void OnSeatTapped(string seatNo, string playerId, string playerName, string avatar)
        {
            try
            {
                // The seat's player id is compared with the logged-in user's id as text.
                if (playerId == App.objMainUserViewModel.UserId.ToString())
                {
                    var ownProfile = new ShowOwnProfileData { PlayerName = playerName, PlayerID = playerId, objEmoji = seatNo, IsPageOpen = true };
                    ownProfile.PopupCommand += SendTableCommand;
                    await PopupNavigation.Instance.PushAsync(ownProfile);
                }
                else
                {
                    var otherProfile = new ShowOtherProfileData { PlayerName = playerName, PlayerID = playerId, ProfileURL = avatar, SeatNo = seatNo, objEmoji = seatNo, IsPageOpen = true };
                    otherProfile.PopupCommand += SendTableCommand;
                    await PopupNavigation.Instance.PushAsync(otherProfile);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTable-OnSeatTapped " + ex.Message);
            }
        }

        async void OnChatClick(SubmitImage sender)
        {
            try
            {
                // The flag keeps a second tap from pushing the same popup twice.
                if (!ObjChatBox.IsPageOpen)
                {
                    ObjChatBox.IsPageOpen = true;
                    await PopupNavigation.Instance.PushAsync(ObjChatBox);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTable-OnChatClick " + ex.Message);
            }
        }

        async void OnFoldClick(SubmitImage sender)
        {
            try
            {
                // When checking is allowed, the fold goes through a FoldCheckPopup, which sends
                // its choice back through SendTableCommand; otherwise FOLD goes out at once.
                if (CanCheck)
                {
                    var foldCheckPopup = new FoldCheckPopup();
                    foldCheckPopup.PopupCommand += SendTableCommand;
                    await PopupNavigation.Instance.PushAsync(foldCheckPopup);
                }
                else
                {
                    SendTableCommand("FOLD");
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTable-OnFoldClick " + ex.Message);
            }
        }

        #endregion

        #region Commands and server lines

        /// <summary>A popup's or the chat's command as this table's socket line ("SENDCHAT\t{tableId}\t{text}\n"); "DEPOSIT" opens the cashier.</summary>
        public void SendTableCommand(params string[] command)
        {
            try
            {
                // DEPOSIT is handled locally: the cashier opens unless it is already the top modal
                // page, and nothing is sent. An empty array throws here and is only logged.
                if (command[0] == "DEPOSIT")
                {
                    if (!(Navigation.ModalStack.LastOrDefault() is CashierHomePage))
                    {
                        App.objMainUserViewModel.isBackBtnVisible = true;
                        Navigation.PushModalAsync(new CashierHomePage("DEPOSIT"));
                    }
                    return;
                }
                // The table id goes in as the second field, so ("SENDCHAT", "hi") at table 12
                // becomes "SENDCHAT\t12\thi\n".
                App.objMainUserViewModel.objAsyncSocketClient.SendCommand.Execute(string.Join("\t", new[] { command[0], TableId }.Concat(command.Skip(1))) + "\n");
                // After FOLD the button is disabled and the player no longer counts as in the
                // hand; EXITTABLE and CLOSETABLE tear the table down after the line is sent.
                if (command[0] == "FOLD")
                {
                    BtnFold.IsEnabled = false;
                    IsInGame = false;
                }
                else if (command[0] == "EXITTABLE" || command[0] == "CLOSETABLE")
                    CloseTable();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTable-SendTableCommand " + ex.Message);
            }
        }

        /// <summary>The server's lines for this table (field 1 is the table id), and the lost connection.</summary>
        void OnServerMessage(string[] fields)
        {
            try
            {
                // DISCONNECTED carries no table id, so every subscribed table shows its close
                // overlay.
                if (fields[0] == "DISCONNECTED")
                {
                    ObjCloseGameTableView.IsVisible = true;
                    return;
                }
                // Lines without a table id, or for another table, are ignored, because every table
                // subscribes to the same ServerMessage event.
                if (fields.Length < 2 || fields[1] != TableId)
                    return;
                switch (fields[0])
                {
                    case "DEAL":
                        // The ten card images are made once and reused for every hand.
                        if (DealCards1 == null)
                            DealCards();
                        IsInGame = true;
                        break;
                    case "SEAT":
                        ShowSeat(fields[2], fields[3], fields[4], fields[5]);
                        break;
                    case "HAND":
                        IsInGame = false;
                        // The HAND line's field 2 is a JSON hand record; inserting it at index 0
                        // keeps the newest hand first.
                        HandList.Insert(0, JsonConvert.DeserializeObject<HandHistoryItem>(fields[2]));
                        break;
                    case "RANK":
                        // The rank is kept as text for the tourney info popup.
                        MyRank = fields[2];
                        break;
                    case "TURN":
                        // TURN's field 2 is "Y" when checking is allowed, and any other value
                        // means it is not; either way the fold button is enabled.
                        CanCheck = fields[2] == "Y";
                        BtnFold.IsEnabled = true;
                        break;
                    case "CHAT":
                        ObjChatBox.ReceiveChat(new[] { fields[2], fields[3], fields[4] });
                        break;
                    case "DEALERCHAT":
                        ObjChatBox.AddMessagesToChat(fields[2]);
                        break;
                    case "TOURNEYRESULT":
                        ObjTournamentWinnerView.IsVisible = true;
                        // The amount is parsed with the invariant culture, so "12.5" reads as 12.5
                        // whatever the device's language.
                        ObjTournamentWinnerView.AddMessage(fields[2], Convert.ToDouble(fields[3], CultureInfo.InvariantCulture), fields[4]);
                        break;
                    case "REBUYBREAK":
                        ObjTourneyAddOnRebuyView.IsVisible = true;
                        ObjTourneyAddOnRebuyView.LoadTourneyAddonRebuyInfo(JsonConvert.DeserializeObject<TournamentRebuyAddOnData>(fields[2]));
                        break;
                    case "ICMDEAL":
                        ObjTourneyDealDetailsView.IsVisible = true;
                        ObjTourneyDealDetailsView.ReadyToDeal = fields[5];
                        // fields[3] and fields[4] must be whole numbers; anything else throws, and
                        // the whole line goes to the log below.
                        ObjTourneyDealDetailsView.LoadTourneyDealInfo(fields[2], Convert.ToInt32(fields[3]), Convert.ToInt32(fields[4]));
                        break;
                }
            }
            catch (Exception ex)
            {
                // The whole line is logged, so a malformed one, e.g. one with too few fields, can
                // be traced.
                ModCommon.TraceLog("Error GameTable-OnServerMessage " + string.Join(" ", fields) + " " + ex.Message);
            }
        }

        /// <summary>A player takes the seat (an empty name leaves it); the seat shows his note colour, if any.</summary>
        void ShowSeat(string seatNo, string playerId, string playerName, string avatar)
        {
            // A seat is found by its ClassId, which holds the seat number; removing it first means
            // a repeated SEAT line replaces the seat rather than adding another.
            var seat = SeatsLayout.Children.FirstOrDefault(s => s.ClassId == seatNo);
            if (seat != null)
                SeatsLayout.Children.Remove(seat);
            if (playerName == "")
                return;
            // The ClassId ties the label to its seat number for ShowSeat and SetSeatColor.
            var label = new Label { ClassId = seatNo, Text = playerName, TextColor = Color.White, FontSize = 15, Margin = new Thickness(8, 4) };
            var tap = new TapGestureRecognizer();
            // The tap captures this seat's values, so the profile it opens is that of the player
            // seated when the label was made.
            tap.Tapped += (sender, args) => OnSeatTapped(seatNo, playerId, playerName, avatar);
            label.GestureRecognizers.Add(tap);
            SeatsLayout.Children.Add(label);
            // A player with a saved note gets the note's colour on the new label.
            if (SettingsImplementationChanges.ObjPlayerNote.TryGetValue(playerId, out PlayerNoteDetails note))
                SetSeatColor(seatNo, note.PlayerColorCode);
        }

        /// <summary>The seat's name in the player's note colour; white without one.</summary>
        void SetSeatColor(string seatNo, string colorCode)
        {
            // OfType<Label> skips any child that is not a label, and a seat that is not shown is
            // left alone; a code such as "#FF0000" turns the name red.
            var seat = SeatsLayout.Children.OfType<Label>().FirstOrDefault(s => s.ClassId == seatNo);
            if (seat != null)
                seat.TextColor = string.IsNullOrEmpty(colorCode) ? Color.White : Color.FromHex(colorCode);
        }

        #endregion

        #region Open, show, leave

        /// <summary>The app messages of the lobby pages and the settings that reach the tables.</summary>
        public static void SubscribeMessages()
        {
            // The handlers are lambdas tied to the App instance, and they act on whichever tables
            // exist in ActiveGameList or as CurrentTable when each message arrives.
            var app = (App)Application.Current;
            // The bool sent with the message is not used; ShowTable decides from CurrentTable
            // alone.
            MessagingCenter.Subscribe<App, bool>(app, "ShowTableGameTable", async (sender, show) => await ShowTable());
            MessagingCenter.Subscribe<App, string>(app, "CloseTableFromActiveList", (sender, tableId) =>
            {
                // An unknown id is ignored; a known table sends EXITTABLE, which also closes it.
                if (ModCommon.ActiveGameList.TryGetValue(tableId, out object table))
                    ((GameTable)table).SendTableCommand("EXITTABLE");
            });
            MessagingCenter.Subscribe<App>(app, "ChangeTableTheme", sender =>
            {
                // Each open table reloads its table and card-back images from the current
                // settings.
                foreach (GameTable table in ModCommon.ActiveGameList.Values)
                    table.SetTableTheme();
            });
            // A note made in a player's profile recolours his seat: { seatNo, colour, userId }.
            MessagingCenter.Subscribe<App, string[]>(app, "SetPlayerNoteColor", (sender, note) => CurrentTable?.SetSeatColor(note[0], note[1]));
        }

        /// <summary>The row the lobby hands on: its table is joined unless it is open already, and becomes the current one.</summary>
        public static void OpenTable(object tableData)
        {
            try
            {
                string tableId = ((dynamic)tableData).tableid.ToString();
                // Ring-game rows have no tournament id. For other rows, a non-empty id other than
                // "0" prefixes the table id, so table 12 of tournament 5 becomes "5-12".
                string tourId = tableData is RingGameTable ? null : ((dynamic)tableData).Tournamentid.ToString();
                if (!string.IsNullOrEmpty(tourId) && tourId != "0")
                    tableId = tourId + "-" + tableId;
                // An id already in the list keeps its existing table, so opening it again neither
                // rebuilds nor rejoins it.
                if (!ModCommon.ActiveGameList.ContainsKey(tableId))
                    ModCommon.ActiveGameList.Add(tableId, new GameTable(tableData, tableId));
                CurrentTable = (GameTable)ModCommon.ActiveGameList[tableId];
                // A table already showing is switched to this one; otherwise the lobby asks to show it.
                if (ModCommon.IsGameTableOpen)
                    _ = ShowTable();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTable-OpenTable " + ex.Message);
            }
        }

        /// <summary>
        /// Shows CurrentTable as the top modal page without animation; it is called from OpenTable
        /// when a table is already showing, and by the ShowTableGameTable message.
        /// </summary>
        static async Task ShowTable()
        {
            try
            {
                var navigation = Application.Current.MainPage.Navigation;
                var shown = navigation.ModalStack.LastOrDefault() as GameTable;
                // Nothing happens when there is no current table or when it is already the top
                // modal page.
                if (CurrentTable == null || shown == CurrentTable)
                    return;
                // Another table on top is popped first, without animation, so the new table
                // replaces it rather than stacking on it.
                if (shown != null)
                    await navigation.PopModalAsync(false);
                // Set before the push, so OpenTable calls from this point on switch tables
                // directly.
                ModCommon.IsGameTableOpen = true;
                await navigation.PushModalAsync(CurrentTable, false);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTable-ShowTable " + ex.Message);
            }
        }

        /// <summary>The back button goes to the lobby; the table stays open in the active list.</summary>
        protected override bool OnBackButtonPressed()
        {
            // Clearing the flag makes the next OpenTable wait for the lobby's ShowTableGameTable
            // message; returning true stops the default back handling.
            ModCommon.IsGameTableOpen = false;
            Navigation.PopModalAsync();
            return true;
        }

        /// <summary>The table leaves the active list and the watcher list, and the lobby shows again if it was showing.</summary>
        void CloseTable()
        {
            // Once it is out of the list and no longer CurrentTable, a closed table cannot be
            // shown again by ShowTable or found by CloseTableFromActiveList.
            ModCommon.ActiveGameList.Remove(TableId);
            MessagingCenter.Send((App)Application.Current, "RemoveTourneyWatcherTables", TableId);
            if (CurrentTable == this)
                CurrentTable = null;
            var navigation = Application.Current.MainPage.Navigation;
            // The page is popped only when it is the top modal page; a table closed from the
            // lobby's active list is just removed.
            if (navigation.ModalStack.LastOrDefault() == this)
            {
                ModCommon.IsGameTableOpen = false;
                navigation.PopModalAsync(false);
            }
            // Dispose unsubscribes from the server lines, so a closed table ignores any further
            // lines.
            Dispose();
        }

        void SetTableTheme()
        {
            // The settings hold file names without the extension, so a setting of "T1" loads
            // "T1.png".
            TableImage = ImageSource.FromFile(SettingsImplementationChanges.TABLENAME + ".png");
            TableDealCard = ImageSource.FromFile(SettingsImplementationChanges.BACKCARDNAME + ".png");
        }

        /// <summary>
        /// Unsubscribes from the server lines and disposes the chat box; CloseTable calls it as its
        /// last step.
        /// </summary>
        public void Dispose()
        {
            App.objMainUserViewModel.ServerMessage -= OnServerMessage;
            ObjChatBox.Dispose();
        }

        #endregion
    }
}
