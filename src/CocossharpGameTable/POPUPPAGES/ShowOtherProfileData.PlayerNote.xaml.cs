/*
 * Loads the saved note for the player whose profile is shown into the view model's color, tag and
 * mute fields, looked up by user id in the shared player-note dictionary. When no note exists, the
 * fields are reset to empty, transparent and unmuted.
 */
#region Includes
using DLToolkit.Forms.Controls;
using RalriBex.Models;
using RalriBex.UtilityClasses;
using Rg.Plugins.Popup.Pages;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

#endregion

namespace RalriBex.Views.CocossharpGameTable.POPUPPAGES
{
    public partial class ShowOtherProfileData : PopupPage
    {
        #region Constructor & Methods 
        public async Task GetPlayerCodeData()
        {
            try
            {
                if (SettingsImplementationChanges.ObjPlayerNote.ContainsKey(vm.lblUserId))
                {
                    IsExists = true;
                    PlayerNoteDetails PlayerNote = SettingsImplementationChanges.ObjPlayerNote[vm.lblUserId];
                    vm.NoteColorCode = PlayerNote.PlayerColorCode;
                    // An empty stored code means no color, so the swatch is set to Transparent
                    // instead of being parsed.
                    if (vm.NoteColorCode != "")
                        vm.PlayerCodeColor = Color.FromHex(vm.NoteColorCode);
                    else
                        vm.PlayerCodeColor = Color.Transparent;
                    // The checkbox and the view model are set together so the visible mute state
                    // matches the stored note.
                    vm.IsPlayerMute = chkMutePlayer.IsChecked = PlayerNote.IsMutePlayer;
                    if (PlayerNote.PlayerTagText != "")
                        vm.TagText = PlayerNote.PlayerTagText;
                    else
                        vm.TagText = "";
                }
                else
                {
                    IsExists = false;
                     vm.NoteColorCode = "";
                    vm.PlayerCodeColor = Color.Transparent;
                    vm.TagText = "";
                    vm.IsPlayerMute = chkMutePlayer.IsChecked = false;
                }
            }
            catch (Exception ex)
            {
                // Failures are only logged, so the fields keep whatever values were set before the
                // error.
                ModCommon.TraceLog("Error ShowOtherProfileData GetPlayerCodeData " + ex.Message + ex.StackTrace);
            }
        }
        #endregion
    }
}
