/*
 * Shows another player's profile as a popup at the game table. The local user can mark that player
 * with one of six note colours, a tag text and a mute flag, or send an emoji. The caller sets
 * PlayerName, PlayerID, ProfileURL, SeatNo and objEmoji before showing it, and OnAppearing copies
 * them into the view model. The close button saves the note into the shared ObjPlayerNote
 * dictionary, keyed by player id, then rewrites PlayerNoteData and broadcasts
 * "SetPlayerNoteColor". The chosen colour lives in vm.NoteColorCode, and the opacities of Tick1 to
 * Tick6 mark which swatch is selected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using Microsoft.Win32.SafeHandles;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using RalriBex.Models;
using RalriBex.ViewModels.GameTables;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Convert = System.Convert;

namespace RalriBex.Views.CocossharpGameTable.POPUPPAGES
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ShowOtherProfileData : PopupPage, IDisposable
    {
        #region Variable Declaration
        /// <summary>
        /// The view model is the page's BindingContext, so the name, id, image, colours, tag and
        /// mute state shown on screen all come from it.
        /// </summary>
        private readonly GameTablePopupViewModel vm = new GameTablePopupViewModel();
        /// <summary>
        /// A SafeFileHandle over IntPtr.Zero that does not own its handle; Dispose(true) releases
        /// it and nothing else.
        /// </summary>
        private readonly SafeHandle handle = new SafeFileHandle(IntPtr.Zero, false);
        /// <summary>
        /// These fields are dynamic, so member access on them is resolved at run time. SeatNo is
        /// turned into text with ToString in ListConvertToJson, which throws if SeatNo is null.
        /// objEmoji is converted to a string when an emoji command is raised.
        /// </summary>
        public dynamic objEmoji, PlayerName, PlayerID, SeatNo;
        public string ProfileURL;
        /// <summary>
        /// OnDisappearing sets this to false; no code on this page sets it to true.
        /// </summary>
        public bool IsPageOpen;
        ProfileDataOnTable ObjProfileData;
        public event PopupCloseDelegate PopupClose;
        public event PopupCommandDelegate PopupCommand;
        /// <summary>
        /// A new instance is made on each OnAppearing. OnSaveColorCode stores this same instance in
        /// the shared dictionary. Setting the field to null in OnDisappearing therefore leaves the
        /// stored entry in place.
        /// </summary>
        PlayerNoteDetails ObjPlayerDetails;
        /// <summary>
        /// When true, OnSaveColorCode writes an entry even if the colour and tag are empty and the
        /// player is not muted.
        /// </summary>
        private bool IsExists;

        /// <summary>
        /// Guards Dispose(bool) so cleanup runs at most once.
        /// </summary>
        private bool disposed = false;

        #endregion
        #region Constructor


        /// <summary>
        /// The swatch colours are set before BindingContext and InitializeComponent, so the first
        /// binding pass already sees them. The emoji list is then filled and scrolled to its first
        /// item. If the sprite collection is empty, indexing [0] throws and the error is only
        /// logged.
        /// </summary>
        public ShowOtherProfileData()
        {
            try
            {
                // SetColors, SetSavedValues and GetPlayerAvatar compare NoteColorCode with these
                // strings by exact equality, so a saved code must match one exactly, letter case
                // included, to select its swatch.
                vm.FNoteColor = "#ff84ff";
                vm.SNoteColor = "#83d7c0";
                vm.TNoteColor = "#00abe1";
                vm.FourNoteColor = "#f3595b";
                vm.FifthNoteColor = "#ffc875";
                vm.SixNoteColor = "#37c766";
                vm.TagText = "";

                BindingContext = vm;
                InitializeComponent();
                EmojiItemList.FlowItemsSource = RalriBex.UtilityClasses.AnimationCLS.objEmojiSpriteBtn.ToList();
                EmojiItemList.FlowScrollTo(EmojiItemList.FlowItemsSource[0], Xamarin.Forms.ScrollToPosition.Start, false);
            }
            catch (Exception ex)
            {
                RalriBex.UtilityClasses.ModCommon.TraceLog("Error  ShowEmojiPopup ShowEmojiPopup " + ex.Message.ToString() + ex.StackTrace);
            }
        }
        #endregion

        /// <summary>
        /// Copies the caller's fields into the view model and clears the note colour and tag.
        /// SetSavedValues and GetPlayerAvatar read vm.NoteColorCode as it stands after
        /// GetPlayerCodeData, which is why they run after that call. GetProfileData is async void,
        /// so OnAppearing returns before the profile arrives.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            try
            {
                ObjPlayerDetails = new PlayerNoteDetails();
                vm.lblUserName = PlayerName;
                vm.lblUserId = PlayerID;
                vm.PlayerImageURL = ProfileURL;
                vm.NoteColorCode = "";
                vm.TagText = "";
                GetPlayerCodeData();
                SetSavedValues();
                GetPlayerAvatar();

                GetProfileData();
            }
            catch (Exception ex)
            {
                RalriBex.UtilityClasses.ModCommon.TraceLog("Error ShowOtherProfileData OnAppearing " + ex.Message.ToString() + ex.StackTrace);

            }
        }

        /// <summary>
        /// Decides whether to keep or drop this player's note. Any non-empty colour or tag,
        /// IsExists, or mute creates or replaces the entry. Otherwise an existing entry is removed.
        /// For example, clearing the colour with an empty tag, mute off and IsExists false removes
        /// the entry and rewrites the JSON. If there was no entry to begin with, nothing is written
        /// or broadcast.
        /// </summary>
        public void OnSaveColorCode()
        {
            try
            {
                if (vm.NoteColorCode != "" || vm.TagText != "" || IsExists == true || vm.IsPlayerMute)
                {
                    ObjPlayerDetails.PlayerColorCode = vm.NoteColorCode;
                    ObjPlayerDetails.PlayerTagText = vm.TagText;
                    ObjPlayerDetails.IsMutePlayer = vm.IsPlayerMute;
                    // Replaces an existing entry rather than adding it again, because
                    // Dictionary.Add throws on a duplicate key.
                    if (RalriBex.UtilityClasses.SettingsImplementationChanges.ObjPlayerNote.ContainsKey(vm.lblUserId))
                    {
                        RalriBex.UtilityClasses.SettingsImplementationChanges.ObjPlayerNote[vm.lblUserId] = ObjPlayerDetails;
                    }
                    else
                    {
                        RalriBex.UtilityClasses.SettingsImplementationChanges.ObjPlayerNote.Add(vm.lblUserId, ObjPlayerDetails);
                    }

                    ListConvertToJson();
                    vm.PlayerCodeColor = Xamarin.Forms.Color.FromHex(vm.NoteColorCode);
                    vm.TagText = vm.TagText;
                }
                else
                {
                    if (RalriBex.UtilityClasses.SettingsImplementationChanges.ObjPlayerNote.ContainsKey(vm.lblUserId))
                    {
                        RalriBex.UtilityClasses.SettingsImplementationChanges.ObjPlayerNote.Remove(vm.lblUserId);
                        ListConvertToJson();
                    }
                }
            }
            catch (Exception ex)
            {
                RalriBex.UtilityClasses.ModCommon.TraceLog("Error ShowOtherProfileData OnSaveColorCode " + ex.Message.ToString() + ex.StackTrace);
            }
        }
        /// <summary>
        /// Maps the current note colour to an avatar background image. An empty code, or a code
        /// that matches none of the six, gets AvatarBlack.
        /// </summary>
        public void GetPlayerAvatar()
        {
            try
            {
                if (vm.NoteColorCode != "")
                {
                    if (vm.NoteColorCode == vm.FNoteColor)
                    {
                        BG_PlayerAvatar.Source = "AvatarPurple";
                    }
                    else if (vm.NoteColorCode == vm.SNoteColor)
                    {
                        BG_PlayerAvatar.Source = "AvatarSeaGreen";
                    }
                    else if (vm.NoteColorCode == vm.TNoteColor)
                    {
                        BG_PlayerAvatar.Source = "AvatarBlue";
                    }
                    else if (vm.NoteColorCode == vm.FourNoteColor)
                    {
                        BG_PlayerAvatar.Source = "AvatarRed";
                    }
                    else if (vm.NoteColorCode == vm.FifthNoteColor)
                    {
                        BG_PlayerAvatar.Source = "AvatarYellow";
                    }
                    else if (vm.NoteColorCode == vm.SixNoteColor)
                    {
                        BG_PlayerAvatar.Source = "AvatarGreen";
                    }
                    else
                        BG_PlayerAvatar.Source = "AvatarBlack";
                }
                else
                    BG_PlayerAvatar.Source = "AvatarBlack";
            }
            catch (Exception ex)
            {
                RalriBex.UtilityClasses.ModCommon.TraceLog("Error ShowOtherProfileData-GetPlayerAvatar " + ex.Message.ToString());
            }
        }
        /// <summary>
        /// Limits the note to 30 characters. Assigning the shortened Text raises TextChanged again,
        /// but 30 characters passes the check, so it does not loop. Pasting 35 characters keeps the
        /// first 30.
        /// </summary>
        private void ColorNote_TextChanged(object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
            try
            {
                if (e.NewTextValue != null && e.NewTextValue.Length > 30)
                {
                    ColorNote.Text = ColorNote.Text.Remove(30);
                }
            }
            catch (Exception ex)
            {
                RalriBex.UtilityClasses.ModCommon.TraceLog("Error ShowOtherProfileData-ColorNote_TextChanged " + ex.Message.ToString());
            }
        }
        /// <summary>
        /// Only the "MutePlayer" checkbox id changes state; any other id is ignored. The flag is
        /// saved later by OnSaveColorCode.
        /// </summary>
        private void CSTCheckBox_OnCheckedChanged(string checkId, bool isChecked)
        {
            try
            {
                if (checkId == "MutePlayer")
                {
                    vm.IsPlayerMute = isChecked;
                }
            }
            catch (Exception ex)
            {
                RalriBex.UtilityClasses.ModCommon.TraceLog("Error ShowOtherProfileData CSTCheckBox_OnCheckedChanged " + ex.Message.ToString() + ex.StackTrace);
            }
        }
        /// <summary>
        /// Pushes the complaint popup on top of this one, passing the player's name and id.
        /// </summary>
        public async void OnReportAbuse(object sender, EventArgs args)
        {
            try
            {
                await PopupNavigation.Instance.PushAsync(new OtherUserComplaintData(vm.lblUserName, vm.lblUserId), true);
            }
            catch (Exception ex)
            {
                RalriBex.UtilityClasses.ModCommon.TraceLog("Error ShowOtherProfileData OnReportAbuse " + ex.Message.ToString() + ex.StackTrace);
            }
        }
        /// <summary>
        /// Awaits the profile lookup for vm.lblUserId. Because the method is async void with an
        /// empty catch, a failure leaves ObjProfileData unchanged and is not logged.
        /// </summary>
        public async void GetProfileData()
        {
            try
            {
                ObjProfileData = await vm.GetProfileDataOnTable(vm.lblUserId);

            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Raises PopupCommand with "EMOJI", the objEmoji value and the tapped item's Key, then
        /// raises PopupClose. After that it pops a popup only if the stack is not empty. The note
        /// is not saved on this path.
        /// </summary>
        private void Handle_EmojiItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                // The item is treated as dynamic, so Key is looked up at run time. An item without
                // Key throws, and the catch below logs it.
                var item = e.Item as dynamic;
                // The handler is copied to a local before the null check, so a subscriber removed
                // in between cannot cause a null call.
                PopupCommandDelegate handler = PopupCommand;
                if (handler != null)
                    handler("EMOJI", Convert.ToString(objEmoji), Convert.ToString(item.Key), "");
                PopupClose?.Invoke();
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    PopupNavigation.Instance.PopAsync(true);
                }
            }
            catch (Exception ex)
            {
                RalriBex.UtilityClasses.ModCommon.TraceLog("Error ShowEmojiPopup Handle_EmojiItemTapped " + ex.Message.ToString() + ex.StackTrace);
            }
        }

        /// <summary>
        /// Saves the note first, so the dictionary and broadcast are updated before PopupClose runs
        /// and the popup is popped. PopAsync is not awaited.
        /// </summary>
        private void OnBtnClosePopup(object sender, EventArgs args)
        {
            try
            {
                OnSaveColorCode();
                PopupClose?.Invoke();
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    PopupNavigation.Instance.PopAsync(true);
                }
            }
            catch (Exception ex)
            {
                RalriBex.UtilityClasses.ModCommon.TraceLog("Error ShowEmojiPopup OnBtnClosePopup " + ex.Message.ToString() + ex.StackTrace);
            }
        }
        /// <summary>
        /// Each of the six tap handlers passes a fixed name that SetColors maps to one swatch.
        /// </summary>
        private void FirstTap(object sender, EventArgs args)
        {
            SetColors("FirstColor");
        }
        private void SecondTap(object sender, EventArgs args)
        {
            SetColors("SecondColor");
        }
        private void ThirdTap(object sender, EventArgs args)
        {
            SetColors("ThirdColor");
        }
        private void FourthTap(object sender, EventArgs args)
        {
            SetColors("FourthColor");
        }
        private void FifthTap(object sender, EventArgs args)
        {
            SetColors("FifthColor");
        }
        private void SixthTap(object sender, EventArgs args)
        {
            SetColors("SixthColor");
        }
        /// <summary>
        /// Toggles one swatch and clears the other five, so at most one tick is visible. For
        /// example, if Tick3 is at 0 it becomes 1, the avatar becomes AvatarBlue and NoteColorCode
        /// becomes TNoteColor. Tapping it again sets it to 0, the avatar to AvatarBlack and the
        /// code to "". An unknown name changes nothing.
        /// </summary>
        private void SetColors(string StrName)
        {
            try
            {
                if (StrName == "FirstColor")
                {
                    Tick1.Opacity = Tick1.Opacity == 0 ? 1 : 0;
                    BG_PlayerAvatar.Source = Tick1.Opacity == 0 ? "AvatarBlack" : "AvatarPurple";
                    vm.NoteColorCode = Tick1.Opacity == 1 ? vm.FNoteColor : "";
                    Tick2.Opacity = 0;
                    Tick3.Opacity = 0;
                    Tick4.Opacity = 0;
                    Tick5.Opacity = 0;
                    Tick6.Opacity = 0;
                }
                else if (StrName == "SecondColor")
                {
                    Tick2.Opacity = Tick2.Opacity == 0 ? 1 : 0;
                    BG_PlayerAvatar.Source = Tick2.Opacity == 0 ? "AvatarBlack" : "AvatarSeaGreen";
                    vm.NoteColorCode = Tick2.Opacity == 1 ? vm.SNoteColor : "";
                    Tick1.Opacity = 0;
                    Tick3.Opacity = 0;
                    Tick4.Opacity = 0;
                    Tick5.Opacity = 0;
                    Tick6.Opacity = 0;
                }
                else if (StrName == "ThirdColor")
                {
                    Tick3.Opacity = Tick3.Opacity == 0 ? 1 : 0;
                    BG_PlayerAvatar.Source = Tick3.Opacity == 0 ? "AvatarBlack" : "AvatarBlue";
                    vm.NoteColorCode = Tick3.Opacity == 1 ? vm.TNoteColor : "";
                    Tick1.Opacity = 0;
                    Tick2.Opacity = 0;
                    Tick4.Opacity = 0;
                    Tick5.Opacity = 0;
                    Tick6.Opacity = 0;
                }
                else if (StrName == "FourthColor")
                {
                    Tick4.Opacity = Tick4.Opacity == 0 ? 1 : 0;
                    BG_PlayerAvatar.Source = Tick4.Opacity == 0 ? "AvatarBlack" : "AvatarRed";
                    vm.NoteColorCode = Tick4.Opacity == 1 ? vm.FourNoteColor : "";
                    Tick1.Opacity = 0;
                    Tick2.Opacity = 0;
                    Tick3.Opacity = 0;
                    Tick5.Opacity = 0;
                    Tick6.Opacity = 0;
                }
                else if (StrName == "FifthColor")
                {
                    Tick5.Opacity = Tick5.Opacity == 0 ? 1 : 0;
                    BG_PlayerAvatar.Source = Tick5.Opacity == 0 ? "AvatarBlack" : "AvatarYellow";
                    vm.NoteColorCode = Tick5.Opacity == 1 ? vm.FifthNoteColor : "";
                    Tick1.Opacity = 0;
                    Tick2.Opacity = 0;
                    Tick3.Opacity = 0;
                    Tick4.Opacity = 0;
                    Tick6.Opacity = 0;
                }
                else if (StrName == "SixthColor")
                {
                    Tick6.Opacity = Tick6.Opacity == 0 ? 1 : 0;
                    BG_PlayerAvatar.Source = Tick6.Opacity == 0 ? "AvatarBlack" : "AvatarGreen";
                    vm.NoteColorCode = Tick6.Opacity == 1 ? vm.SixNoteColor : "";
                    Tick1.Opacity = 0;
                    Tick2.Opacity = 0;
                    Tick3.Opacity = 0;
                    Tick4.Opacity = 0;
                    Tick5.Opacity = 0;
                }

            }
            catch (Exception ex)
            {
                RalriBex.UtilityClasses.ModCommon.TraceLog("Error GameTable-SetColors " + ex.Message.ToString());
            }
        }
        /// <summary>
        /// Clears every tick, then shows the single tick whose colour equals vm.NoteColorCode. An
        /// empty or unmatched code leaves all six hidden.
        /// </summary>
        private void SetSavedValues()
        {
            try
            {

                Tick1.Opacity = 0;
                Tick2.Opacity = 0;
                Tick3.Opacity = 0;
                Tick4.Opacity = 0;
                Tick5.Opacity = 0;
                Tick6.Opacity = 0;
                if (vm.NoteColorCode != "")
                {
                    if (vm.NoteColorCode == vm.FNoteColor)
                    {
                        Tick1.Opacity = 1;
                    }
                    else if (vm.NoteColorCode == vm.SNoteColor)
                    {
                        Tick2.Opacity = 1;
                    }
                    else if (vm.NoteColorCode == vm.TNoteColor)
                    {
                        Tick3.Opacity = 1;
                    }
                    else if (vm.NoteColorCode == vm.FourNoteColor)
                    {
                        Tick4.Opacity = 1;
                    }
                    else if (vm.NoteColorCode == vm.FifthNoteColor)
                    {
                        Tick5.Opacity = 1;
                    }
                    else if (vm.NoteColorCode == vm.SixNoteColor)
                    {
                        Tick6.Opacity = 1;
                    }
                }
            }
            catch (Exception ex)
            {
                RalriBex.UtilityClasses.ModCommon.TraceLog("Error PlayerColorNotePopup-SetSavedValues " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Serializes the whole shared dictionary, not just this player, into PlayerNoteData. It
        /// then sends seat, colour code and user id, in that order, under "SetPlayerNoteColor". If
        /// building the array throws, PlayerNoteData has already been updated but no message is
        /// sent.
        /// </summary>
        public void ListConvertToJson()
        {
            try
            {
                RalriBex.UtilityClasses.SettingsImplementationChanges.PlayerNoteData = JsonConvert.SerializeObject(RalriBex.UtilityClasses.SettingsImplementationChanges.ObjPlayerNote);
                string[] param = { SeatNo.ToString(), vm.NoteColorCode, vm.lblUserId.ToString() };
                MessagingCenter.Send((App)Application.Current, "SetPlayerNoteColor", param);
            }
            catch (Exception ex)
            {
                RalriBex.UtilityClasses.ModCommon.TraceLog("Error PlayerColorNotePopup-ListConvertToJson " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Resets the career figures in the view model and drops ObjPlayerDetails. If this instance
        /// is shown again, OnAppearing creates a fresh ObjPlayerDetails.
        /// </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            IsPageOpen = false;
            vm.Career_VIPI = 0;
            vm.Career_TotalHands = "0";
            vm.Career_TotalGames = "0";
            ObjPlayerDetails = null;
        }

        /// <summary>
        /// Returning false leaves the back press unhandled, so default back handling proceeds. This
        /// path does not call OnSaveColorCode.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return false;
        }

        #region Cleanup

        /// <summary>
        /// The finalizer calls Dispose(false), which only sets the disposed flag and leaves managed
        /// objects alone.
        /// </summary>
        ~ShowOtherProfileData()
        {
            Dispose(false);
        }
        /// <summary>
        /// Suppressing finalization after a full dispose stops the finalizer from running the
        /// cleanup path a second time.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only an explicit Dispose call (disposing true) disposes the handle, and the flag makes
        /// later calls return at once.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposed)
            {
                return;
            }

            if (disposing)
            {
                handle.Dispose();
            }

            // Indicate that the instance has been disposed.
            disposed = true;
        }
        #endregion
    }
}
