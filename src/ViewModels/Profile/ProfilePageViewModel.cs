/*
 * Serves the profile and settings pages. Each Show method builds its rows once from the values
 * stored in SettingsImplementationChanges, marks the stored choice, and returns a task that has
 * already completed. The list properties have private setters and raise no PropertyChanged, so a
 * page must read them after awaiting the call. Each server call sends the current UserId through
 * WebServiceCall.GetDataFromAPI. Form posts go through SendForm, which shows the server's message
 * as a toast; App.objMainUserViewModel is updated only when the answer's Status is "Success".
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RalriBex.LanguageHelpers;
using RalriBex.Models;
using RalriBex.UtilityClasses;
using RalriBex.WebCall;

namespace RalriBex.ViewModels.Profile
{
    /// <summary>
    /// The profile and settings pages: the settings menu, the chat, general, sound, theme and language
    /// values being edited (each page loads them from SettingsImplementationChanges and saves them back),
    /// feedback, avatar, password, e-mail and career sessions from the server.
    /// </summary>
    public class ProfilePageViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Backing fields for the properties that notify through Set; the other page values are
        /// auto-properties and raise no PropertyChanged when changed.
        /// </summary>
        string selectedDealerColor, selectedPlayerColor, selectedWinningTextColor, selectedFontColor;
        string chatFontSizeText, chatFontSize, feedbackType, feedbackMessage;
        bool disableEmo;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// This is read afresh on each access, so every request carries the user logged in at call
        /// time; an anonymous object written as new { UserId } serializes it under the JSON key
        /// "UserId".
        /// </summary>
        static int UserId => App.objMainUserViewModel.UserId;

        /// <summary>
        /// A new extension is built on every call and given a null service provider; the cast means
        /// ProvideValue must return a string or null, or an InvalidCastException is thrown.
        /// </summary>
        static string Translate(string key) => (string)new TranslateExtension { Text = key }.ProvideValue(null);

        #region Settings menu

        /// <summary>
        /// Replaced wholesale by ShowSettingList without a change notification, so a bound view
        /// only sees the list if it reads it after that call.
        /// </summary>
        public List<SettingMenu> SettingsMenuList { get; private set; }

        public Task ShowSettingList()
        {
            // The list order is the display order. The first argument is the untranslated key a
            // page matches on, with the exact casing shown ("BINDEMAIL", "SwitchAccount"); only
            // the label goes through Translate.
            SettingsMenuList = new List<SettingMenu>
            {
                new SettingMenu("General", Translate("lblGnrlSettHeader"), "IconGeneralSetting"),
                new SettingMenu("Chat", Translate("lblchatheader"), "IconChatSetting"),
                new SettingMenu("Sound", Translate("lblSounSettHedr"), "IconSoundSetting"),
                new SettingMenu("Theme", Translate("lblThemeSettHdr"), "IconThemeSetting"),
                new SettingMenu("Game", Translate("lblGameSettHdr"), "IconGameSetting"),
                new SettingMenu("Language", Translate("LanguageLbl"), "IconLanguageSetting"),
                new SettingMenu("Password", Translate("lblChangePassword"), "IconPasswordSetting"),
                new SettingMenu("BINDEMAIL", Translate("lblBindEmail"), "IconEmailSetting"),
                new SettingMenu("SwitchAccount", Translate("lblSwitchAccount"), "IconSwitchAccount")
            };
            // All the work is done synchronously before this return; awaiting the task does not
            // move anything off the calling thread.
            return Task.CompletedTask;
        }

        /// <summary>A settings entry: SMenuName is the key the settings page acts on.</summary>
        public class SettingMenu
        {
            public SettingMenu(string key, string name, string image)
            {
                SMenuName = key;
                SettingMenuName = name;
                ImageUrl = image;
            }

            public string SMenuName { get; }
            public string SettingMenuName { get; }
            public string ImageUrl { get; }
        }

        #endregion

        #region Chat

        /// <summary>Colours as hex text ("#00ffff"); the colour boxes bind to them.</summary>
        public string SelectedDealerColor { get => selectedDealerColor; set => Set(ref selectedDealerColor, value); }
        /// <summary>
        /// Set stores whatever text it is given; nothing here checks that it is a valid colour.
        /// </summary>
        public string SelectedPlayerColor { get => selectedPlayerColor; set => Set(ref selectedPlayerColor, value); }
        public string SelectedWinningTextColor { get => selectedWinningTextColor; set => Set(ref selectedWinningTextColor, value); }
        public string SelectedFontColor { get => selectedFontColor; set => Set(ref selectedFontColor, value); }

        /// <summary>"Small", "Medium" or "Large".</summary>
        public string ChatFontSizeText { get => chatFontSizeText; set => Set(ref chatFontSizeText, value); }

        /// <summary>The size in points matching ChatFontSizeText: "12", "15" or "18".</summary>
        public string ChatFontSize { get => chatFontSize; set => Set(ref chatFontSize, value); }
        /// <summary>
        /// Unlike the General and Sound values, this one notifies, so a bound switch follows
        /// changes made in code.
        /// </summary>
        public bool DisableEmo { get => disableEmo; set => Set(ref disableEmo, value); }

        #endregion

        #region General

        /// <summary>
        /// These flags are plain auto-properties, so setting them does not refresh a bound view; no
        /// method in this class loads or saves them.
        /// </summary>
        public bool IsDisablePopup { get; set; }
        public bool IsEnableSponsor { get; set; }
        public bool IsBlockInvite { get; set; }
        public bool IsPopTable { get; set; }

        /// <summary>"YES" or "NO".</summary>
        public string LangStatus { get; set; }

        #endregion

        #region Sound (true = muted)

        public List<AllSoundType> SoundList { get; private set; }
        public string MaxVolume { get; set; }
        /// <summary>
        /// ShowSoundList does not copy the stored Mute All into this property; it uses the stored
        /// value only to mark the rows.
        /// </summary>
        public bool IsMuteAll { get; set; }
        public bool IsTurnEnd { get; set; }
        public bool IsCardShuffle { get; set; }
        public bool IsYourTurn { get; set; }
        public bool IsPlayerFold { get; set; }
        public bool IsPlayerBet { get; set; }
        public bool IsPlayerCheck { get; set; }
        public bool IsPlayerAllIn { get; set; }
        public bool IsPlayerRaise { get; set; }
        public bool IsCardDeal { get; set; }
        public bool IsChipMove { get; set; }

        /// <summary>
        /// Loads the stored per-sound flags and builds one row per sound; a muted sound (or every sound
        /// while Mute All is stored) shows its second radio (ImageOpacity2 = 1).
        /// </summary>
        public Task ShowSoundList()
        {
            // Each per-sound property takes the stored flag unchanged, even when Mute All is
            // stored.
            IsTurnEnd = SettingsImplementationChanges.IsTurnEnd;
            IsCardShuffle = SettingsImplementationChanges.IsCardShuffle;
            IsYourTurn = SettingsImplementationChanges.IsYourTurn;
            IsPlayerFold = SettingsImplementationChanges.IsPlayerFold;
            IsPlayerBet = SettingsImplementationChanges.IsPlayerBet;
            IsPlayerCheck = SettingsImplementationChanges.IsPlayerCheck;
            IsPlayerAllIn = SettingsImplementationChanges.IsPlayerAllIn;
            IsPlayerRaise = SettingsImplementationChanges.IsPlayerRaise;
            IsCardDeal = SettingsImplementationChanges.IsCardDeal;
            IsChipMove = SettingsImplementationChanges.IsChipMove;
            // The stored Mute All affects only the rows, not the properties. For example, with
            // IsMuteAll true and IsTurnEnd false, the ENDTURN row gets muted = true (ImageOpacity1
            // 0, ImageOpacity2 1), while IsTurnEnd stays false.
            bool all = SettingsImplementationChanges.IsMuteAll;
            // The row order differs from the property order, so each pairing must be checked by
            // key: "POT" goes with IsChipMove and "DEALCARD" with IsCardDeal.
            SoundList = new List<AllSoundType>
            {
                new AllSoundType("ENDTURN", "Turn End", all || IsTurnEnd),
                new AllSoundType("CARDSHUFF", "Card Shuffle", all || IsCardShuffle),
                new AllSoundType("YOURTURN", "Your Turn", all || IsYourTurn),
                new AllSoundType("POT", "Chip Move", all || IsChipMove),
                new AllSoundType("DEALCARD", "Card Deal", all || IsCardDeal),
                new AllSoundType("CHECK", "Check", all || IsPlayerCheck),
                new AllSoundType("BET", "Bet", all || IsPlayerBet),
                new AllSoundType("RAISE", "Raise", all || IsPlayerRaise),
                new AllSoundType("FOLD", "Fold", all || IsPlayerFold),
                new AllSoundType("ALLIN", "All In", all || IsPlayerAllIn)
            };
            return Task.CompletedTask;
        }

        /// <summary>A sound row: ImageOpacity1 shows the "on" radio, ImageOpacity2 the "muted" one.</summary>
        public class AllSoundType : INotifyPropertyChanged
        {
            double imageOpacity1, imageOpacity2;

            public event PropertyChangedEventHandler PropertyChanged;

            public AllSoundType(string soundId, string soundName, bool muted)
            {
                SoundID = soundId;
                SoundName = soundName;
                // Exactly one of the two radios is visible: muted gives 0 and 1, not muted gives 1
                // and 0.
                ImageOpacity1 = muted ? 0 : 1;
                ImageOpacity2 = muted ? 1 : 0;
            }

            public string SoundID { get; }
            public string SoundName { get; }
            /// <summary>
            /// The setters notify on every assignment, even an unchanged value. The constructor
            /// assigns through them before any handler can be attached, so construction raises
            /// nothing.
            /// </summary>
            public double ImageOpacity1 { get => imageOpacity1; set { imageOpacity1 = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ImageOpacity1))); } }
            public double ImageOpacity2 { get => imageOpacity2; set { imageOpacity2 = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ImageOpacity2))); } }
        }

        #endregion

        #region Theme

        public string SelectedTable { get; set; }
        public string SelectedFaceCard { get; set; }
        public string SelectedBackCard { get; set; }
        public List<TableTheme> TableList { get; private set; }
        public List<FaceCardTheme> CardList { get; private set; }
        public List<BackCardTheme> BackCardList { get; private set; }

        /// <summary>The table themes, the stored one marked and selected.</summary>
        public Task ShowTableList()
        {
            // The stored name is matched by exact, case-sensitive string. If it is none of
            // "GameTable1" to "GameTable4" (null, for example), no row gets the mark.
            SelectedTable = SettingsImplementationChanges.TABLENAME;
            // Range(1, 4) yields 1 to 4, so there are four rows. For example, i = 2 gives
            // TableName and TableImage "GameTable2" and TableDisplayName "Table 2".
            TableList = Enumerable.Range(1, 4).Select(i => new TableTheme
            {
                TableName = "GameTable" + i,
                TableImage = "GameTable" + i,
                TableDisplayName = "Table " + i,
                ImageOpacity2 = "GameTable" + i == SelectedTable ? 1 : 0
            }).ToList();
            return Task.CompletedTask;
        }

        public Task ShowFaceCardList()
        {
            // Follows the same pattern as the tables: the rows are "facecards1" to "facecards4",
            // and the stored CARDDECK decides which one is marked.
            SelectedFaceCard = SettingsImplementationChanges.CARDDECK;
            CardList = Enumerable.Range(1, 4).Select(i => new FaceCardTheme
            {
                CardName = "facecards" + i,
                CardImage = "facecards" + i,
                CardDisplayName = "Deck " + i,
                ImageOpacity2 = "facecards" + i == SelectedFaceCard ? 1 : 0
            }).ToList();
            return Task.CompletedTask;
        }

        public Task ShowBackCardList()
        {
            // The rows are "backcard1" to "backcard4", marked against the stored BACKCARDNAME.
            SelectedBackCard = SettingsImplementationChanges.BACKCARDNAME;
            BackCardList = Enumerable.Range(1, 4).Select(i => new BackCardTheme
            {
                BackCardName = "backcard" + i,
                BackCardImage = "backcard" + i,
                BackCardDisplayName = "Back " + i,
                ImageOpacity2 = "backcard" + i == SelectedBackCard ? 1 : 0
            }).ToList();
            return Task.CompletedTask;
        }

        /// <summary>A theme cell: ImageOpacity2 = 1 shows the selection mark.</summary>
        public abstract class ThemeItem : INotifyPropertyChanged
        {
            /// <summary>
            /// This is an int here, while the sound rows use double opacities.
            /// </summary>
            int imageOpacity2;

            public event PropertyChangedEventHandler PropertyChanged;

            /// <summary>
            /// Each cell holds only its own mark; moving the selection means setting the old cell
            /// back to 0, which no method in this class does.
            /// </summary>
            public int ImageOpacity2 { get => imageOpacity2; set { imageOpacity2 = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ImageOpacity2))); } }
        }

        public class TableTheme : ThemeItem
        {
            public string TableName { get; set; }
            public string TableImage { get; set; }
            public string TableDisplayName { get; set; }
        }

        public class FaceCardTheme : ThemeItem
        {
            public string CardName { get; set; }
            public string CardImage { get; set; }
            public string CardDisplayName { get; set; }
        }

        public class BackCardTheme : ThemeItem
        {
            public string BackCardName { get; set; }
            public string BackCardImage { get; set; }
            public string BackCardDisplayName { get; set; }
        }

        #endregion

        #region Language

        /// <summary>"en" or "hi".</summary>
        public string SelectedLang { get; set; }

        #endregion

        #region Feedback

        /// <summary>
        /// Both notify on change; no method in this class sends them to the server.
        /// </summary>
        public string FeedbackType { get => feedbackType; set => Set(ref feedbackType, value); }
        public string FeedbackMessage { get => feedbackMessage; set => Set(ref feedbackMessage, value); }

        /// <summary>The player's feedback records, or null when the server cannot be reached.</summary>
        public async Task<FeedBackData> BindFeedBackList()
        {
            // The body posted is {"UserId": n}. The reply is null whenever GetDataFromAPI got a
            // non-success status or threw.
            string reply = await WebServiceCall.GetDataFromAPI("BindFeedBackList", new { UserId });
            // Nothing catches here, so a reply that is not valid JSON makes Newtonsoft throw out
            // of this method to the caller.
            return reply == null ? null : JsonConvert.DeserializeObject<FeedBackData>(reply);
        }

        #endregion

        #region Avatar, password and e-mail

        /// <summary>The key of the default avatar chosen.</summary>
        public string AvatarName { get; set; }

        /// <summary>The bytes of the photo to upload.</summary>
        public byte[] ImageArray { get; set; }

        /// <summary>
        /// SendForm reads these when ChangePassword and BindMailBox are called, so they must be set
        /// before those calls.
        /// </summary>
        public string OldPassword { get; set; }
        public string NewPassword { get; set; }
        public string MailAddress { get; set; }

        /// <summary>Saves the chosen default avatar as the player's picture.</summary>
        public async Task SavePlayerAvatar()
        {
            // AvatarName is sent as it is, and the local picture changes only when SendForm
            // returns a success answer.
            if (await SendForm("SavePlayerAvatar", new { UserId, AvatarName }) != null)
                App.objMainUserViewModel.ProfileImage = AvatarName;
        }

        /// <summary>Uploads the photo in ImageArray; the server answers with the player's new picture.</summary>
        public async Task UploadProfileImage()
        {
            // If ImageArray is null, Convert.ToBase64String throws before any request is made. The
            // bytes travel under the JSON key "ProfileImage".
            JObject result = await SendForm("UploadProfileImage", new { UserId, ProfileImage = Convert.ToBase64String(ImageArray) });
            // If the success answer has no "ProfileImage" key, the indexer gives null and the
            // local picture is set to null.
            if (result != null)
                App.objMainUserViewModel.ProfileImage = (string)result["ProfileImage"];
        }

        /// <summary>True when the server changed the password.</summary>
        public async Task<bool> ChangePassword()
        {
            // Whatever the result, SendForm has already shown the server's message as a toast.
            return await SendForm("ChangePassword", new { UserId, OldPassword, NewPassword }) != null;
        }

        /// <summary>True when the server bound the e-mail to the account, which then becomes the player's e-mail.</summary>
        public async Task<bool> BindMailBox()
        {
            if (await SendForm("BindMailBox", new { UserId, Email = MailAddress }) == null)
                return false;
            // The local e-mail changes only after the server reports success, and it takes the
            // text that was sent.
            App.objMainUserViewModel.UserEmail = MailAddress;
            return true;
        }

        /// <summary>Posts a form to the server and toasts its message; the answer when it says "Success", else null.</summary>
        static async Task<JObject> SendForm(string apiName, object form)
        {
            string reply = await WebServiceCall.GetDataFromAPI(apiName, form);
            // A failed request gets a fixed English toast that does not go through Translate.
            if (reply == null)
            {
                CustomToast.ShortMessage("No connection to the server");
                return null;
            }
            // JObject.Parse throws if the reply is not a JSON object; nothing catches it here, so
            // the exception reaches the caller.
            JObject result = JObject.Parse(reply);
            // The message is shown on failure as well as on success; if the "Message" key is
            // missing, the toast is given null.
            CustomToast.ShortMessage((string)result["Message"]);
            // The comparison is exact and case-sensitive, so "success" or a missing Status counts
            // as failure and gives null.
            return (string)result["Status"] == "Success" ? result : null;
        }

        #endregion

        #region Career

        /// <summary>
        /// Starting as an empty list means a binding made before the first load sees no rows rather
        /// than null.
        /// </summary>
        public List<CareerSession> CareerSessionList { get; private set; } = new List<CareerSession>();

        /// <summary>Loads the player's sessions of a game type (a CareerMainMenu key); none when the server cannot be reached.</summary>
        public async Task ShowCareerSessions(string gameType)
        {
            string reply = await WebServiceCall.GetDataFromAPI("ShowCareerSessions", new { UserId, GameType = gameType });
            // There are three ways to end up with an empty list: a failed request (null reply), a
            // reply of JSON null (the ?. gives null), and a missing ObjSessionList. So the
            // property is never null after this call, and it raises no change notification.
            CareerSessionList = (reply == null ? null : JsonConvert.DeserializeObject<CareerSessionData>(reply)?.ObjSessionList) ?? new List<CareerSession>();
        }

        #endregion

        /// <summary>
        /// This raises PropertyChanged on every call, even when the value is unchanged.
        /// CallerMemberName supplies the name of the property whose setter calls it.
        /// </summary>
        void Set<T>(ref T field, T value, [CallerMemberName] string name = null)
        {
            field = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
