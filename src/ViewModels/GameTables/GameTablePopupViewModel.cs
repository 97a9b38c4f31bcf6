/*
 * Backs one game-table popup with bindable state: hand-history header strings, a player's profile
 * figures and tag colours, and the hand replayer's date, game and won/lost/all filters. Every
 * property setter goes through Set, which stores the value and raises PropertyChanged with the
 * calling property's name, so bindings refresh on each assignment. Each of the three async methods
 * posts one request through WebServiceCall.GetDataFromAPI. It logs any exception through
 * ModCommon.TraceLog instead of throwing, then copies the reply into bound properties or reports
 * it by toast. The constructor selects the "ALL" hand filter, so the three filter images start in
 * a consistent on/off state.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RalriBex.Models;
using RalriBex.UtilityClasses;
using RalriBex.WebCall;
using Xamarin.Forms;

namespace RalriBex.ViewModels.GameTables
{
    /// <summary>The view model of the game table's popups (hand history, player profiles, hand replayer); one instance per popup.</summary>
    public class GameTablePopupViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        #region Hand history

        string hhCurentHandNo, hhCurentHandStartDate, hhCurentHandBlinds, hhTourId;

        public string HHCurentHandNo { get => hhCurentHandNo; set => Set(ref hhCurentHandNo, value); }
        public string HHCurentHandStartDate { get => hhCurentHandStartDate; set => Set(ref hhCurentHandStartDate, value); }
        public string HHCurentHandBlinds { get => hhCurentHandBlinds; set => Set(ref hhCurentHandBlinds, value); }
        public string HHTourId { get => hhTourId; set => Set(ref hhTourId, value); }

        #endregion

        #region Player profiles

        string fNoteColor, sNoteColor, tNoteColor, fourNoteColor, fifthNoteColor, sixNoteColor;
        string tagText, noteColorCode, userName, userId, playerImageURL;
        /// <summary>
        /// The career figures start as "0", so the profile shows zeros until GetProfileDataOnTable
        /// replaces them; emojiCount and timeBankCount start null.
        /// </summary>
        string totalHands = "0", totalGames = "0", winner = "0", fish = "0", emojiCount, timeBankCount;
        double vipi;
        bool isPlayerMute;
        /// <summary>
        /// Transparent until a caller sets a colour, so no colour marker shows by default.
        /// </summary>
        Color playerCodeColor = Color.Transparent;

        /// <summary>The six tag colours as hex codes; a note stores the chosen one.</summary>
        public string FNoteColor { get => fNoteColor; set => Set(ref fNoteColor, value); }
        public string SNoteColor { get => sNoteColor; set => Set(ref sNoteColor, value); }
        public string TNoteColor { get => tNoteColor; set => Set(ref tNoteColor, value); }
        public string FourNoteColor { get => fourNoteColor; set => Set(ref fourNoteColor, value); }
        public string FifthNoteColor { get => fifthNoteColor; set => Set(ref fifthNoteColor, value); }
        public string SixNoteColor { get => sixNoteColor; set => Set(ref sixNoteColor, value); }

        public string TagText { get => tagText; set => Set(ref tagText, value); }
        public string NoteColorCode { get => noteColorCode; set => Set(ref noteColorCode, value); }
        public bool IsPlayerMute { get => isPlayerMute; set => Set(ref isPlayerMute, value); }
        public Color PlayerCodeColor { get => playerCodeColor; set => Set(ref playerCodeColor, value); }

        public string lblUserName { get => userName; set => Set(ref userName, value); }
        public string lblUserId { get => userId; set => Set(ref userId, value); }
        public string PlayerImageURL { get => playerImageURL; set => Set(ref playerImageURL, value); }

        /// <summary>
        /// Career_VIPI holds data.VPIP, the only numeric career figure; the other career values are
        /// kept as the server's strings.
        /// </summary>
        public double Career_VIPI { get => vipi; set => Set(ref vipi, value); }
        public string Career_TotalHands { get => totalHands; set => Set(ref totalHands, value); }
        public string Career_TotalGames { get => totalGames; set => Set(ref totalGames, value); }
        public string Career_Winner { get => winner; set => Set(ref winner, value); }
        public string Career_Fish { get => fish; set => Set(ref fish, value); }
        public string lblEmojiCount { get => emojiCount; set => Set(ref emojiCount, value); }
        public string lblTimeBankCount { get => timeBankCount; set => Set(ref timeBankCount, value); }

        /// <summary>Fetches the player's table figures and shows them in the Career_* fields; null (figures unchanged) on failure.</summary>
        public async Task<ProfileDataOnTable> GetProfileDataOnTable(object playerId)
        {
            // Stays null when the reply is missing or its JSON deserialises to null, and that null
            // is what callers see as failure.
            ProfileDataOnTable data = null;
            try
            {
                // The boxed id is sent as its string form, so an int, long or string id all reach
                // the server the same way.
                string reply = await WebServiceCall.GetDataFromAPI("GetProfileDataOnTable", new { UserId = Convert.ToString(playerId) });
                if (reply != null)
                    data = JsonConvert.DeserializeObject<ProfileDataOnTable>(reply);
                // Each of the five assignments raises PropertyChanged, so the bound career panel
                // updates field by field.
                if (data != null)
                {
                    Career_VIPI = data.VPIP;
                    Career_TotalHands = data.TotalHands;
                    Career_TotalGames = data.TotalGames;
                    Career_Winner = data.Winner;
                    Career_Fish = data.Fish;
                }
            }
            catch (Exception ex)
            {
                // Any exception from the call, the JSON or a property handler is logged and
                // swallowed; data is returned as far as it got, so it can be non-null if a handler
                // threw after deserialising.
                ModCommon.TraceLog("Error GameTablePopupViewModel-GetProfileDataOnTable " + ex.Message);
            }
            return data;
        }

        /// <summary>Reports a player to the club; the server's answer is shown as a toast. True when the report was taken.</summary>
        public async Task<bool> SendPlayerComplaint(string complaintUserId, string complaint)
        {
            try
            {
                // The reporter is the logged-in user from App.objMainUserViewModel, so this only
                // makes sense after login has filled UserId.
                string reply = await WebServiceCall.GetDataFromAPI("SendPlayerComplaint", new
                {
                    UserId = App.objMainUserViewModel.UserId,
                    ComplaintUserId = complaintUserId,
                    Complaint = complaint
                });
                // A null reply is treated as no connection: the user sees a toast and the method
                // returns false without parsing.
                if (reply == null)
                {
                    CustomToast.ShortMessage("No connection to the server");
                    return false;
                }
                // The reply must be a JSON object with Message and Status; anything else makes
                // Parse throw, which ends in the catch with false.
                JObject result = JObject.Parse(reply);
                // The server's Message is shown whatever the status, so both accepted and refused
                // reports give the user feedback.
                CustomToast.ShortMessage((string)result["Message"]);
                // Only the exact, case-sensitive "Success" counts; "success" or a missing Status
                // returns false.
                return (string)result["Status"] == "Success";
            }
            catch (Exception ex)
            {
                // Unlike the null-reply case, an exception shows no toast and is only logged.
                ModCommon.TraceLog("Error GameTablePopupViewModel-SendPlayerComplaint " + ex.Message);
                return false;
            }
        }

        #endregion

        #region Hand replayer

        /// <summary>
        /// Both dates default to today formatted as yyyy-MM-dd, so a first search covers just the
        /// current day.
        /// </summary>
        string startDate = DateTime.Today.ToString("yyyy-MM-dd"), endDate = DateTime.Today.ToString("yyyy-MM-dd");
        /// <summary>
        /// handType has no initialiser here; the constructor sets it to "ALL" through
        /// SetHandFilterType.
        /// </summary>
        string selectedGameName = "All Games", handType;
        string wonHandImage, lostHandImage, allHandsImage;
        /// <summary>
        /// Filters start enabled and the loader hidden; SearchVisualizerHands flips both for the
        /// length of its request.
        /// </summary>
        bool enableFilters = true, isShowLoader;

        public GameTablePopupViewModel()
        {
            SetHandFilterType("ALL");
        }

        public string V_StartDate { get => startDate; set => Set(ref startDate, value); }
        public string V_EndDate { get => endDate; set => Set(ref endDate, value); }
        public string SelectedGameName { get => selectedGameName; set => Set(ref selectedGameName, value); }

        /// <summary>The chosen game type's id; 0 searches all games.</summary>
        public int SelectedGameId { get; set; }

        /// <summary>"WON", "LOST" or "ALL".</summary>
        public string VisualizerHandType => handType;

        public bool EnableVisualizerFilters { get => enableFilters; set => Set(ref enableFilters, value); }
        public bool IsShowLoader { get => isShowLoader; set => Set(ref isShowLoader, value); }
        public string MyWonHandImageSource { get => wonHandImage; set => Set(ref wonHandImage, value); }
        public string MyLostHandImageSource { get => lostHandImage; set => Set(ref lostHandImage, value); }
        public string AllHandsImageSource { get => allHandsImage; set => Set(ref allHandsImage, value); }

        /// <summary>Chooses which hands the search returns ("WON", "LOST", "ALL") and lights that filter's image.</summary>
        public void SetHandFilterType(string type)
        {
            // Each image compares against its own literal, so exactly one shows "On" for WON, LOST
            // or ALL. Any other string, lower case included, leaves all three "Off" while still
            // being sent as the hand type.
            handType = type;
            MyWonHandImageSource = type == "WON" ? "VisualizerWonOn.png" : "VisualizerWonOff.png";
            MyLostHandImageSource = type == "LOST" ? "VisualizerLostOn.png" : "VisualizerLostOff.png";
            AllHandsImageSource = type == "ALL" ? "VisualizerAllOn.png" : "VisualizerAllOff.png";
        }

        /// <summary>The player's hands matching the replayer's filters; empty when none or on failure. The filters are locked while it runs.</summary>
        public async Task<List<VisualizerHandDetails>> SearchVisualizerHands()
        {
            List<VisualizerHandDetails> hands = null;
            // Loader and lock are set before the await, so the view shows them while the request
            // is pending.
            IsShowLoader = true;
            EnableVisualizerFilters = false;
            try
            {
                // The filter object captures the bound values at call time, and the filters stay
                // locked, so the request matches what was on screen when it started.
                string reply = await WebServiceCall.GetDataFromAPI("SearchVisualizerHands", new VisualizerHandFilter
                {
                    UserId = App.objMainUserViewModel.UserId,
                    StartDate = V_StartDate,
                    EndDate = V_EndDate,
                    GameId = SelectedGameId,
                    HandType = handType
                });
                // A JSON null body also deserialises to null, which the final ?? turns into an
                // empty list.
                if (reply != null)
                    hands = JsonConvert.DeserializeObject<List<VisualizerHandDetails>>(reply);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTablePopupViewModel-SearchVisualizerHands " + ex.Message);
            }
            // These resets come after the try/catch; since the catch swallows every exception,
            // they run whether the call succeeded or failed.
            IsShowLoader = false;
            EnableVisualizerFilters = true;
            // Callers get a list in every case, so they can bind or count it without a null check.
            return hands ?? new List<VisualizerHandDetails>();
        }

        #endregion

        /// <summary>
        /// Shared setter: assigns the field and raises PropertyChanged with the name
        /// CallerMemberName supplies. It does not compare old and new values, so every assignment
        /// notifies.
        /// </summary>
        void Set<T>(ref T field, T value, [CallerMemberName] string name = null)
        {
            field = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
