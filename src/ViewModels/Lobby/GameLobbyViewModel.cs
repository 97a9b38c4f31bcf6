/*
 * Holds the lobby pages' bindable state and the server calls behind them. The pull-to-refresh
 * commands raise UpdateGameLobby or UpdateActiveTableLobby for the page to reload, then clear
 * IsRefreshing. GetLobbyTables asks the server for the current LobbyFilters.GameType, then narrows
 * the ring-game rows with LobbyFilters.Filter. Active and watched tables come from
 * GetActiveTables. Tournament tables watched locally sit in a private list and are merged back
 * into WatcherItems on each reload, matched by TableKey. AddWatcherTourney, CloseWatcherFromTable
 * and RemoveWatcherTourney keep that list and the bound collections in step.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using Newtonsoft.Json;
using RalriBex.Models;
using RalriBex.UtilityClasses;
using RalriBex.WebCall;
using Xamarin.Forms;

namespace RalriBex.ViewModels.Lobby
{
    /// <summary>
    /// The lobby pages' view model: the cash tables and their tab images and panels, the active and
    /// watched tables, the table password typed in, and the rewards page.
    /// </summary>
    public class GameLobbyViewModel : INotifyPropertyChanged
    {
        bool isBusy, isRefreshing, isFilterVisible, isBGFrameVisible, isMenuVisible, isIPhoneMenuVisible;
        bool isShowNoDataFoundIcon, isLegendinfoVisible, isVisibleGestureAnimation;
        /// <summary>
        /// Tab images start with All on and every other tab off, matching BtnAllSelected = true
        /// below.
        /// </summary>
        string imageAllSource = "GameLobbyBtnAllOn", imageTexasSource = "GameLobbyBtnTexasOff", imagePLOSource = "GameLobbyBtnPLOOff";
        string imageHILOSource = "GameLobbyBtnHILOOff", image5CardsSource = "GameLobbyBtn5CardsOff", image6CardsSource = "GameLobbyBtn6CardsOff";
        string image7CardsSource = "GameLobbyBtn7CardsOff", imageFilterSource = "GameLobbyBtnFilterOff";
        string password;
        int activeTablesCount;
        /// <summary>
        /// Both collections start empty and GetActiveTables replaces them wholesale; the watcher
        /// methods edit them in place, which ObservableCollection reports to the list view.
        /// </summary>
        ObservableCollection<ActiveTableTabModel> items = new ObservableCollection<ActiveTableTabModel>();
        ObservableCollection<ActiveTableTabModel> watcherItems = new ObservableCollection<ActiveTableTabModel>();

        /// <summary>The tournament tables watched from a tournament's details: they stay in the watcher list over its reloads.</summary>
        readonly List<ActiveTableTabModel> watchedTourneyTables = new List<ActiveTableTabModel>();

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>The cash lobby is asked to reload its tables (pull to refresh).</summary>
        public event Action UpdateGameLobby;

        /// <summary>The active-tables page is asked to reload its lists (pull to refresh).</summary>
        public event Action UpdateActiveTableLobby;

        public GameLobbyViewModel()
        {
            FlowListRefreshCommand = new Command(() =>
            {
                // The command does not wait for the page's reload: IsRefreshing is cleared as soon
                // as the handlers return, even if they start async work.
                UpdateGameLobby?.Invoke();
                IsRefreshing = false;
            });
            ActiveTableRefreshCommand = new Command(() =>
            {
                UpdateActiveTableLobby?.Invoke();
                IsRefreshing = false;
            });
        }

        public bool IsBusy { get => isBusy; set => Set(ref isBusy, value); }
        public bool IsRefreshing { get => isRefreshing; set => Set(ref isRefreshing, value); }
        public ICommand FlowListRefreshCommand { get; }
        public ICommand ActiveTableRefreshCommand { get; }

        #region Cash lobby tabs and panels

        /// <summary>
        /// The Btn*Selected flags are plain auto-properties that raise no change notification; only
        /// the Image*Source properties do, so switching a tab on screen means setting the image
        /// sources too.
        /// </summary>
        public bool BtnAllSelected { get; set; } = true;
        public bool BtnTexasSelected { get; set; }
        public bool BtnPLOSelected { get; set; }
        public bool BtnHiLoSelected { get; set; }
        public bool Btn5CardsSelected { get; set; }
        public bool Btn6CardsSelected { get; set; }
        public bool Btn7CardsSelected { get; set; }
        public bool BtnFilterSelected { get; set; }

        public string ImageAllSource { get => imageAllSource; set => Set(ref imageAllSource, value); }
        public string ImageTexasSource { get => imageTexasSource; set => Set(ref imageTexasSource, value); }
        public string ImagePLOSource { get => imagePLOSource; set => Set(ref imagePLOSource, value); }
        public string ImageHILOSource { get => imageHILOSource; set => Set(ref imageHILOSource, value); }
        public string Image5CardsSource { get => image5CardsSource; set => Set(ref image5CardsSource, value); }
        public string Image6CardsSource { get => image6CardsSource; set => Set(ref image6CardsSource, value); }
        public string Image7CardsSource { get => image7CardsSource; set => Set(ref image7CardsSource, value); }
        public string ImageFilterSource { get => imageFilterSource; set => Set(ref imageFilterSource, value); }

        public bool IsFilterVisible { get => isFilterVisible; set => Set(ref isFilterVisible, value); }
        public bool IsBGFrameVisible { get => isBGFrameVisible; set => Set(ref isBGFrameVisible, value); }
        public bool IsMenuVisible { get => isMenuVisible; set => Set(ref isMenuVisible, value); }
        public bool IsIPhoneMenuVisible { get => isIPhoneMenuVisible; set => Set(ref isIPhoneMenuVisible, value); }
        public bool IsShowNoDataFoundIcon { get => isShowNoDataFoundIcon; set => Set(ref isShowNoDataFoundIcon, value); }
        public bool IsLegendinfoVisible { get => isLegendinfoVisible; set => Set(ref isLegendinfoVisible, value); }
        public bool IsVisibleGestureAnimation { get => isVisibleGestureAnimation; set => Set(ref isVisibleGestureAnimation, value); }

        #endregion

        /// <summary>The cash tables from the server, filtered by LobbyFilters; null when the server does not answer.</summary>
        public async Task<LobbyTables> GetLobbyTables()
        {
            try
            {
                // The server receives the skin and the tab code; the local filter then narrows by
                // game id, seat count and hide full/empty.
                string response = await WebServiceCall.GetDataFromAPI("GetLobbyTables", new { App.objMainUserViewModel.SkinID, LobbyFilters.GameType });
                var tables = response == null ? null : JsonConvert.DeserializeObject<LobbyTables>(response);
                // A reply without RingGameTables is returned as it is, unfiltered.
                if (tables?.RingGameTables != null)
                    tables.RingGameTables = LobbyFilters.Filter(tables.RingGameTables);
                return tables;
            }
            catch (Exception ex)
            {
                // Errors return null just like a missing reply, so callers see both as "no
                // answer".
                ModCommon.TraceLog("Error GameLobbyViewModel-GetLobbyTables " + ex.Message);
                return null;
            }
        }

        #region Active and watched tables

        public ObservableCollection<ActiveTableTabModel> Items { get => items; set => Set(ref items, value); }
        public ObservableCollection<ActiveTableTabModel> WatcherItems { get => watcherItems; set => Set(ref watcherItems, value); }
        public int ActiveTablesCount { get => activeTablesCount; set => Set(ref activeTablesCount, value); }

        /// <summary>The tables the player sits at and the ones he watches, from the server.</summary>
        public async Task GetActiveTables()
        {
            // Sends the user's email and skin, so login must have filled them first.
            string response = await WebServiceCall.GetDataFromAPI("GetActiveTables", new { App.objMainUserViewModel.UserEmail, App.objMainUserViewModel.SkinID });
            var tables = response == null ? null : JsonConvert.DeserializeObject<ActiveTablesData>(response);
            // With no usable reply, both lists keep their current contents.
            if (tables == null)
                return;
            // A null list from the server becomes an empty collection, so the bound view never
            // receives null.
            Items = new ObservableCollection<ActiveTableTabModel>(tables.ActiveTables ?? new List<ActiveTableTabModel>());
            var watched = tables.WatcherTables ?? new List<ActiveTableTabModel>();
            // Server watcher tables come first. Locally watched tournament tables are appended
            // unless the server already lists the same TableKey. Example: the server sends 12-3
            // and the local list holds 12-3 and 15-1, so WatcherItems becomes the server's 12-3,
            // then 15-1.
            WatcherItems = new ObservableCollection<ActiveTableTabModel>(watched.Concat(watchedTourneyTables.Where(t => !watched.Any(w => w.TableKey == t.TableKey))));
        }

        public async Task GetActiveTablesCount()
        {
            try
            {
                // The reply is a bare JSON number read as int; a non-numeric reply throws, is
                // logged, and the old count stays.
                string response = await WebServiceCall.GetDataFromAPI("GetActiveTablesCount", new { App.objMainUserViewModel.UserEmail, App.objMainUserViewModel.SkinID });
                if (response != null)
                    ActiveTablesCount = JsonConvert.DeserializeObject<int>(response);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameLobbyViewModel-GetActiveTablesCount " + ex.Message);
            }
        }

        /// <summary>A tournament table the player has started to watch joins the watcher list.</summary>
        public void AddWatcherTourney(TournamentInfo info)
        {
            // Built the same way as TableKey for a tournament table, so the duplicate check and
            // CloseWatcherFromTable match it. Example: tournament 12, table 3 gives "12-3".
            string key = info.Tournamentid + "-" + info.tableid;
            // The check looks at WatcherItems, so a table the server already lists as watched is
            // not added a second time.
            if (WatcherItems.Any(w => w.TableKey == key))
                return;
            var table = new ActiveTableTabModel
            {
                Tournamentid = info.Tournamentid,
                tableid = info.tableid,
                DisplayTournamentName = info.TourName,
                LevelTime = info.LevelTime,
                ShowStartDateTime = info.StartTime,
                IsWatcher = true
            };
            // Kept in both places: the private list survives the next GetActiveTables, while the
            // collection updates the view now.
            watchedTourneyTables.Add(table);
            WatcherItems.Add(table);
        }

        /// <summary>The watched table with this id ("tableid", or "Tournamentid-tableid") leaves the watcher list.</summary>
        public void CloseWatcherFromTable(string tableId)
        {
            // Both removals compare by TableKey, so a plain number closes a cash table and
            // "Tournamentid-tableid" closes a tournament table.
            watchedTourneyTables.RemoveAll(w => w.TableKey == tableId);
            // ToList copies the matches first, because removing from WatcherItems while
            // enumerating a query over it would throw.
            foreach (var watcher in WatcherItems.Where(w => w.TableKey == tableId).ToList())
                WatcherItems.Remove(watcher);
        }

        /// <summary>A table closed from the list leaves it.</summary>
        public void RemoveWatcherTourney(ActiveTableTabModel table)
        {
            // Removal is by reference in all three, and each Remove does nothing where the card is
            // absent, so one call serves a played or a watched card.
            watchedTourneyTables.Remove(table);
            WatcherItems.Remove(table);
            Items.Remove(table);
        }

        #endregion

        /// <summary>The password typed in for a protected table.</summary>
        public string Password { get => password; set => Set(ref password, value); }

        /// <summary>The server checks the password typed in for the protected table (its lobby row) or tournament (its TournamentInfo).</summary>
        public async Task<bool> CheckPassword(object LobbyData)
        {
            // A RingGameTable sends its tableid; any other argument is cast to TournamentInfo and
            // sends its Tournamentid as TourID. The current Password value goes with either.
            string response = await WebServiceCall.GetDataFromAPI("CheckPassword", LobbyData is RingGameTable table ? new { table.tableid, Password } : (object)new { TourID = ((TournamentInfo)LobbyData).Tournamentid, Password });
            // A missing reply, or any status other than the exact "Success", counts as a refused
            // password.
            return response != null && (string)Newtonsoft.Json.Linq.JObject.Parse(response)["Status"] == "Success";
        }

        /// <summary>The rewards page shown from the gift icon; null when the server does not answer.</summary>
        public async Task<RewardDetails> GetRewardDetails()
        {
            string response = await WebServiceCall.GetDataFromAPI("GetRewardDetails", new { App.objMainUserViewModel.SkinID });
            return response == null ? null : JsonConvert.DeserializeObject<RewardDetails>(response);
        }

        void Set<T>(ref T field, T value, [CallerMemberName] string name = null)
        {
            field = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        /// <summary>
        /// Shape of the GetActiveTables reply: two lists, either of which may be missing.
        /// </summary>
        class ActiveTablesData
        {
            public List<ActiveTableTabModel> ActiveTables { get; set; }
            public List<ActiveTableTabModel> WatcherTables { get; set; }
        }

        /// <summary>A card of the active-tables page: a cash table or a tournament table, played or watched.</summary>
        public class ActiveTableTabModel
        {
            public int tableid { get; set; }
            public int Tournamentid { get; set; }
            /// <summary>
            /// A Tournamentid of 0 marks a cash table; IsTourney and TableKey both follow from this
            /// one test.
            /// </summary>
            public bool IsTable => Tournamentid == 0;
            public bool IsTourney => !IsTable;
            public bool IsWatcher { get; set; }
            /// <summary>The id the lobby closes it by: "tableid", or "Tournamentid-tableid" for a tournament table.</summary>
            public string TableKey => IsTable ? tableid.ToString() : Tournamentid + "-" + tableid;
            /// <summary>
            /// Every card shares the same row background from AnimationCLS.
            /// </summary>
            public ImageSource ImageUrl => AnimationCLS.Image_RowBg;
            public string DisplayTableName { get; set; }
            /// <summary>
            /// TableName is a read-only mirror, so setting DisplayTableName feeds both bindings.
            /// </summary>
            public string TableName => DisplayTableName;
            public double Blinds { get; set; }
            public string TotalPlayers { get; set; }
            public int GameID { get; set; }
            public string GameName { get; set; }
            /// <summary>
            /// Each read creates a converter and maps GameID to its game-type icon; the image is
            /// recomputed on every read, not stored.
            /// </summary>
            public ImageSource ShowGameType => (ImageSource)new GameIDToGameTypeIconConverter().Convert(GameID, typeof(ImageSource), null, System.Globalization.CultureInfo.InvariantCulture);
            public string DisplayTournamentName { get; set; }
            public int LevelTime { get; set; }
            public string ShowStartDateTime { get; set; }
        }
    }
}
