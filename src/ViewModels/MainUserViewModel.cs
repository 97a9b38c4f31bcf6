/*
 * Represents the signed-in user and owns the game socket. Login connects, sends a tab-separated
 * LOGIN line and waits on a TaskCompletionSource that OnServerLine completes when LOGINOK or
 * LOGINFAIL arrives. Each incoming line is split on tabs and dispatched on its first field. Login
 * replies, credit balances, admin messages and app-status popups are handled here; all other
 * lines, plus a synthetic DISCONNECTED line, go out through ServerMessage.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Newtonsoft.Json;
using RalriBex.UtilityClasses;
using RalriBex.Views.CommanPages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace RalriBex.ViewModels
{
    /// <summary>
    /// The logged-in user: account fields, balances and the game socket. The server's lines are
    /// dispatched here by their first field; the ones for a table go to the open game table.
    /// </summary>
    public class MainUserViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Replaced by each Login call and completed by the next LOGINOK or LOGINFAIL line.
        /// </summary>
        TaskCompletionSource<string> loginReply;
        double playerChip, playerTourneyChips, vipChips;
        string userName, userEmail, profileImage;
        bool backBtnVisible;

        public event PropertyChangedEventHandler PropertyChanged;
        public event Action<string> DisplayAdminMessages;

        /// <summary>Every other line the server sends, split into its fields.</summary>
        public event Action<string[]> ServerMessage;

        public AsyncSocketClient objAsyncSocketClient { get; } = new AsyncSocketClient();

        public int UserId { get; set; }
        public string UserEmail { get => userEmail; set => Set(ref userEmail, value); }
        public int SkinID { get; set; }
        public bool IsEmailVerified { get; set; }
        public bool IsPlayMoneyUser { get; set; }
        public string UserWalletID { get; set; }
        public string UserSOLWalletID { get; set; }
        public string AdminWalletID { get; set; }
        public string AdminSolWalletID { get; set; }

        public string UserName { get => userName; set => Set(ref userName, value); }
        /// <summary>
        /// Changing ProfileImage also notifies ProfileImageSource, which loads that name plus
        /// ".png" from the app's files; a null or empty name gives no image.
        /// </summary>
        public string ProfileImage { get => profileImage; set { Set(ref profileImage, value); OnPropertyChanged(nameof(ProfileImageSource)); } }
        public ImageSource ProfileImageSource => string.IsNullOrEmpty(ProfileImage) ? null : ImageSource.FromFile(ProfileImage + ".png");

        public double PlayerChip { get => playerChip; set { Set(ref playerChip, value); OnPropertyChanged(nameof(PlayerChipDisplay)); } }
        /// <summary>
        /// Two decimals with invariant grouping, e.g. 1234.5 shows as "1,234.50".
        /// </summary>
        public string PlayerChipDisplay => PlayerChip.ToString("N2", CultureInfo.InvariantCulture);
        public double PlayerTourneyChips { get => playerTourneyChips; set => Set(ref playerTourneyChips, value); }
        public double VIPChips { get => vipChips; set => Set(ref vipChips, value); }
        public bool isBackBtnVisible { get => backBtnVisible; set => Set(ref backBtnVisible, value); }

        public MainUserViewModel()
        {
            objAsyncSocketClient.LineReceived += OnServerLine;
            // A disconnection is reported as a one-field line, so ServerMessage listeners handle
            // it like any other server line.
            objAsyncSocketClient.Disconnected += () => ServerMessage?.Invoke(new[] { "DISCONNECTED" });
        }

        /// <summary>Logs in over the socket; returns null when the server accepts, else its reason.</summary>
        public async Task<string> Login(string email, string password)
        {
            try
            {
                await objAsyncSocketClient.ConnectAsync();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("MainUserViewModel Login connect " + ex.Message);
                return "No connection to the server";
            }
            // Created before sending, so a fast LOGINOK always finds a task to complete.
            loginReply = new TaskCompletionSource<string>();
            // Fields are tab-separated and the line ends in a newline; the email and password are
            // sent as given.
            objAsyncSocketClient.SendCommand.Execute("LOGIN\t" + email + "\t" + password + "\n");
            return await loginReply.Task;
        }

        public Task SendLogout()
        {
            objAsyncSocketClient.SendCommand.Execute("LOGOUT\t" + UserEmail + "\t" + SkinID + "\n");
            return Task.CompletedTask;
        }

        public void CloseSocketConnection()
        {
            objAsyncSocketClient.Close();
        }

        void OnServerLine(string line)
        {
            string[] fields = line.Split('\t');
            switch (fields[0])
            {
                case "LOGINOK":
                    // The JSON in the second field is copied onto this object's matching public
                    // properties, whose setters raise PropertyChanged where they use Set.
                    JsonConvert.PopulateObject(fields[1], this);
                    ModCommon.IsPlayMoneyUser = IsPlayMoneyUser;
                    // A null result tells Login the server accepted; TrySetResult ignores any
                    // later reply for the same task.
                    loginReply?.TrySetResult(null);
                    break;
                case "LOGINFAIL":
                    loginReply?.TrySetResult(fields[1]);
                    break;
                case "CREDITINFO":
                    // Balances are parsed with the invariant culture, so a decimal point reads the
                    // same on every device locale.
                    PlayerChip = double.Parse(fields[1], CultureInfo.InvariantCulture);
                    PlayerTourneyChips = double.Parse(fields[2], CultureInfo.InvariantCulture);
                    VIPChips = double.Parse(fields[3], CultureInfo.InvariantCulture);
                    break;
                case "ADMINMSG":
                    DisplayAdminMessages?.Invoke(fields[1]);
                    break;
                case "APPSTATUS":
                    // The server asks for an update ("UPDATE") or is under maintenance ("MAINTANANCE").
                    PopupNavigation.Instance.PushAsync(new UpdateAppVersion(fields[1]));
                    break;
                default:
                    ServerMessage?.Invoke(fields);
                    break;
            }
        }

        /// <summary>
        /// Set always notifies; OnPropertyChanged is also called directly for the derived display
        /// properties.
        /// </summary>
        void Set<T>(ref T field, T value, [CallerMemberName] string name = null)
        {
            field = value;
            OnPropertyChanged(name);
        }

        void OnPropertyChanged(string name) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
    }
}
