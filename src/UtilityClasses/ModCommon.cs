using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Threading.Tasks;
using Newtonsoft.Json;
using RalriBex.Models;
using RalriBex.Views.CommanPages;
using RalriBex.WebCall;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace RalriBex.UtilityClasses
{
    /// <summary>
    /// The app's shared state and helpers. A class (not a static class) because of the
    /// `using static` in Cashier.
    /// </summary>
    public class ModCommon
    {
        private static readonly object logLock = new object();
        private static LoadingPagePopup objLoadingPage;

        /// <summary>The folder holding the app's settings and log.</summary>
        private static string DataFolder
        {
            get
            {
                string folder = Environment.GetEnvironmentVariable("RALRIBEX_DATA");
                if (string.IsNullOrEmpty(folder))
                    folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "RalriBex");
                return folder;
            }
        }

        #region Settings

        /// <summary>The web root of the game server (API and pages).</summary>
        public static string BaseURL => Setting("RALRIBEX_BASEURL", GameServerURL);

        /// <summary>The GameServer's loopback address, the default of the web settings.</summary>
        internal const string GameServerURL = "http://127.0.0.1:5080";

        /// <summary>The game server's socket, as "host:port".</summary>
        public static string SocketEndpoint => Setting("RALRIBEX_SOCKET", "127.0.0.1:5081");

        /// <summary>The OTP the test server accepts; "1234" there lets a withdrawal skip the OTP step.</summary>
        public static string TestOTP => Setting("RALRIBEX_TESTOTP", "");

        /// <summary>The folder on the web site that holds RalriBex.apk.</summary>
        public static string UpdateURL => BaseURL + "/app";

        public static string IOSDownloadLink => BaseURL + "/app/RalriBex.ipa";

        /// <summary>Set once the iOS build of the current version is approved for download.</summary>
        public static bool IsIOSApproved { get; set; }

        private static string Setting(string name, string defaultValue)
        {
            string value = Environment.GetEnvironmentVariable(name);
            return string.IsNullOrEmpty(value) ? defaultValue : value;
        }

        #endregion

        #region Player and tables

        public static bool IsPlayMoneyUser { get; set; }

        /// <summary>How many tables a player may have open at once (the lobby's "You can play 4 tables at a time").</summary>
        public static int MaxTableOpenCount { get; set; } = 4;

        /// <summary>The open game tables, by table id.</summary>
        public static Dictionary<string, object> ActiveGameList { get; } = new Dictionary<string, object>();

        /// <summary>The player's tournaments that have just started, offered by AutoPopupTournament.</summary>
        public static ObservableCollection<RunningTourneyItem> RunningTourneyList { get; } = new ObservableCollection<RunningTourneyItem>();

        /// <summary>Hands the lobby row of a table to open (or switch to) to the game table, through its UpdateMultiTable event.</summary>
        public static Views.Lobby.ObjInvokeGameTable ImplemultiTable { get; } = new Views.Lobby.ObjInvokeGameTable();

        /// <summary>True while a game-table page is showing.</summary>
        public static bool IsGameTableOpen { get; set; }

        public static string MYLATITUDE { get; set; }
        public static string MYLONGITUDE { get; set; }

        /// <summary>The card deck the tables draw face cards from (the stored theme's CARDDECK).</summary>
        public static string FaceCardDeck
        {
            get { return faceCardDeck ?? (faceCardDeck = SettingsImplementationChanges.CARDDECK); }
        }
        private static string faceCardDeck;

        /// <summary>The game types, loaded once by GetGameList.</summary>
        public static GameListData ObjGameTypeList { get; set; }

        #endregion

        #region Device

        /// <summary>The device's IP address: the first IPv4 address of an interface that is up, else the loopback.</summary>
        public static string MyIPAddress
        {
            get
            {
                try
                {
                    var address = NetworkInterface.GetAllNetworkInterfaces()
                        .Where(n => n.OperationalStatus == OperationalStatus.Up && n.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                        .SelectMany(n => n.GetIPProperties().UnicastAddresses)
                        .Select(a => a.Address)
                        .FirstOrDefault(a => a.AddressFamily == AddressFamily.InterNetwork && !IPAddress.IsLoopback(a));
                    if (address != null)
                        return address.ToString();
                }
                catch (Exception ex)
                {
                    TraceLog("Error ModCommon-MyIPAddress " + ex.Message);
                }
                return IPAddress.Loopback.ToString();
            }
        }

        public static string CurrentDevice => Device.RuntimePlatform;

        public static string CurrentVersion => typeof(ModCommon).Assembly.GetName().Version.ToString();

        #endregion

        /// <summary>Appends a timestamped line to log.txt in the data folder and to the debug output.</summary>
        public static void TraceLog(string msg)
        {
            string line = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " " + msg;
            System.Diagnostics.Debug.WriteLine(line);
            try
            {
                lock (logLock)
                {
                    Directory.CreateDirectory(DataFolder);
                    File.AppendAllText(Path.Combine(DataFolder, "log.txt"), line + Environment.NewLine);
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine("TraceLog failed: " + ex.Message);
            }
        }

        /// <summary>Shows the "opening table" loading popup, unless it is already showing.</summary>
        public static async Task ShowGamePageLoading()
        {
            try
            {
                if (objLoadingPage == null)
                    objLoadingPage = new LoadingPagePopup();
                if (!objLoadingPage.IsPageOpen)
                {
                    objLoadingPage.IsPageOpen = true;
                    await PopupNavigation.Instance.PushAsync(objLoadingPage);
                }
            }
            catch (Exception ex)
            {
                TraceLog("Error ModCommon-ShowGamePageLoading " + ex.Message);
            }
        }

        /// <summary>Closes the loading popup together with the popups opened over it (password, GPS).</summary>
        public static async Task ClosePopupPage()
        {
            try
            {
                if (objLoadingPage == null)
                    return;
                while (PopupNavigation.Instance.PopupStack.Contains(objLoadingPage))
                    await PopupNavigation.Instance.PopAsync();
            }
            catch (Exception ex)
            {
                TraceLog("Error ModCommon-ClosePopupPage " + ex.Message);
            }
        }

        /// <summary>Drops the app-level MessagingCenter subscriptions before the app closes.</summary>
        public static void UnsubscribeMessage()
        {
            var app = Application.Current;
            MessagingCenter.Unsubscribe<App>(app, "LoadValuesAfterLogin");
            MessagingCenter.Unsubscribe<App>(app, "SetMenuOptionTabActive");
            MessagingCenter.Unsubscribe<App>(app, "ActiveTableList");
            MessagingCenter.Unsubscribe<App>(app, "ActiveTableListAndCount");
            MessagingCenter.Unsubscribe<App, TournamentInfo>(app, "AddTourneyWatcherTables");
            MessagingCenter.Unsubscribe<App, string>(app, "RemoveTourneyWatcherTables");
            MessagingCenter.Unsubscribe<App, bool>(app, "ShowTableGameTable");
            MessagingCenter.Unsubscribe<App>(app, "AddGameLoadingPage");
            MessagingCenter.Unsubscribe<App>(app, "RemoveGameLoadingPage");
            MessagingCenter.Unsubscribe<App, string>(app, "CloseTableFromActiveList");
            MessagingCenter.Unsubscribe<App>(app, "SETCASHGAMEPAGE");
            MessagingCenter.Unsubscribe<App>(app, "SETTURNIESPAGE");
            MessagingCenter.Unsubscribe<App>(app, "ChangeTableTheme");
            MessagingCenter.Unsubscribe<App, string[]>(app, "SetPlayerNoteColor");
        }

        /// <summary>Applies the stored face-card theme to the tables' card images.</summary>
        public static void SetFaceCard()
        {
            faceCardDeck = SettingsImplementationChanges.CARDDECK;
        }

        /// <summary>Downloads the game-type list into ObjGameTypeList; on failure it stays as it was.</summary>
        public static async Task GetGameList()
        {
            try
            {
                string response = await WebServiceCall.GetDataFromAPI("GetGameList", new { });
                if (response != null)
                    ObjGameTypeList = JsonConvert.DeserializeObject<GameListData>(response);
            }
            catch (Exception ex)
            {
                TraceLog("Error ModCommon-GetGameList " + ex.Message);
            }
        }
    }
}
