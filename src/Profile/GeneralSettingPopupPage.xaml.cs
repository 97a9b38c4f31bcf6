/*
 * A popup page for four general settings: disable popup, sponsor, block invitation and the
 * language popup. On appearing it copies the stored values from SettingsImplementationChanges into
 * a ProfilePageViewModel. Each setting is shown by making one of a pair of buttons opaque and the
 * other transparent. The click handlers flip a pair and update only the view model; nothing is
 * stored until SaveGeneralSetting runs from the save touch or the reset button. Cancel and close
 * just pop the popup, and the next OnAppearing reloads the stored values over any unsaved toggles.
 */
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using RalriBex.UtilityClasses;
using Xamarin.Essentials;
using RalriBex.ViewModels.Profile;
namespace RalriBex.Views.Profile
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GeneralSettingPopupPage : Rg.Plugins.Popup.Pages.PopupPage
    {
        /// <summary>
        /// Only OnDisappearing in this class changes this flag, setting it false.
        /// </summary>
        public bool IsPageOpen = false;
        /// <summary>
        /// One view model per page instance, holding the pending toggle values between OnAppearing
        /// and a save.
        /// </summary>
        ProfilePageViewModel vm = new ProfilePageViewModel();
        public GeneralSettingPopupPage()
        {
            // The binding context is set before InitializeComponent, so the XAML built there
            // resolves its bindings against vm from the start.
            BindingContext = vm;
            InitializeComponent();
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
          
            try
            {
                // IsPopTable has no button here; it is loaded only so SaveGeneralSetting can write
                // the same value back.
                vm.IsPopTable = SettingsImplementationChanges.IsPopTable;
                vm.IsDisablePopup = SettingsImplementationChanges.IsDisablePopup;
                // For each setting, the "1" button is opaque when the flag is true. That opacity
                // is later read back by the click handlers as the current state.
                if (vm.IsDisablePopup)
                {
                    DisableBtn1.Opacity = 1;
                    DisableBtn.Opacity = 0;
                }
                else
                {
                    DisableBtn1.Opacity = 0;
                    DisableBtn.Opacity = 1;
                }
                vm.IsEnableSponsor = SettingsImplementationChanges.IsEnableSponsor;
                if (vm.IsEnableSponsor)
                {
                    EnableSponsorBtn1.Opacity = 1;
                    EnableSponsorBtn.Opacity = 0;
                }
                else
                {
                    EnableSponsorBtn1.Opacity = 0;
                    EnableSponsorBtn.Opacity = 1;
                }
                vm.IsBlockInvite = SettingsImplementationChanges.IsBlockInvite;
                if (vm.IsBlockInvite)
                {
                    BinvitationBtn1.Opacity = 1;
                    BinvitationBtn.Opacity = 0;
                }
                else
                {
                    BinvitationBtn1.Opacity = 0;
                    BinvitationBtn.Opacity = 1;
                }

                // LangStatus is a string, and only the exact value "YES" counts as on. Any other
                // value, null included, shows the off state.
                vm.LangStatus = SettingsImplementationChanges.ShowLangPopup;
                if (vm.LangStatus == "YES")
                {
                    ExitBtn1.Opacity = 1;
                    ExitBtn.Opacity = 0;
                }
                else
                {
                    ExitBtn1.Opacity = 0;
                    ExitBtn.Opacity = 1;
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged and swallowed, so the popup still shows with whatever
                // pairs were set before the failure.
                ModCommon.TraceLog("Error General Settings-OnAppearing " + ex.Message.ToString());
            }

        }
        public void OnDisableBtnClick(object sender, EventArgs args)
        {
            try
            {
                // The toggle reads its state from opacity, not from vm. For example, with
                // IsDisablePopup false, DisableBtn1 has opacity 0, so a click sets it to 1 and
                // sets IsDisablePopup true.
                if (DisableBtn1.Opacity == 0)
                {
                    DisableBtn1.Opacity = 1;
                    DisableBtn.Opacity = 0;
                    vm.IsDisablePopup = true;
                }
                else
                {
                    DisableBtn.Opacity = 1;
                    DisableBtn1.Opacity = 0;
                    vm.IsDisablePopup = false;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error General Settings-OnDisableBtnClick " + ex.Message.ToString());
            }
        }
        public void OnEnableSponsorBtnClick(object sender, EventArgs args)
        {
            try
            {
                // Same opacity-driven toggle for the sponsor setting: opacity 0 means off, so the
                // click turns it on.
                if (EnableSponsorBtn1.Opacity == 0)
                {
                    EnableSponsorBtn1.Opacity = 1;
                    EnableSponsorBtn.Opacity = 0;
                    vm.IsEnableSponsor = true;
                }
                else
                {
                    EnableSponsorBtn.Opacity = 1;
                    EnableSponsorBtn1.Opacity = 0;
                    vm.IsEnableSponsor = false;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error General Settings-OnEnableSponsorBtnClick " + ex.Message.ToString());
            }
        }
        public void OnBinvitationBtnClick(object sender, EventArgs args)
        {
            try
            {
                // Same toggle pattern for blocking invitations.
                if (BinvitationBtn1.Opacity == 0)
                {
                    BinvitationBtn1.Opacity = 1;
                    BinvitationBtn.Opacity = 0;
                    vm.IsBlockInvite = true;
                }
                else
                {
                    BinvitationBtn.Opacity = 1;
                    BinvitationBtn1.Opacity = 0;
                    vm.IsBlockInvite = false;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error General Settings-OnBinvitationBtnClick " + ex.Message.ToString());
            }
        }
        private void OnExitBtnClick(object sender, EventArgs args)
        {
            try
            {
                // Same toggle pattern, but it stores the strings "YES" or "NO" that OnAppearing
                // compares against.
                if (ExitBtn1.Opacity == 0)
                {
                    ExitBtn1.Opacity = 1;
                    ExitBtn.Opacity = 0;
                    vm.LangStatus = "YES";
                }
                else
                {
                    ExitBtn.Opacity = 1;
                    ExitBtn1.Opacity = 0;
                    vm.LangStatus = "NO";
                }

            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error General Settings-OnExitBtnClick " + ex.Message.ToString());
            }
        }
        /// <summary>
        /// Copies all five vm values into SettingsImplementationChanges in one pass. This includes
        /// the unchanged IsPopTable.
        /// </summary>
        public void SaveGeneralSetting()
        {
            try
            {
                SettingsImplementationChanges.IsEnableSponsor = vm.IsEnableSponsor;
                SettingsImplementationChanges.IsDisablePopup = vm.IsDisablePopup;
                SettingsImplementationChanges.IsBlockInvite = vm.IsBlockInvite;
                SettingsImplementationChanges.IsPopTable = vm.IsPopTable;
                SettingsImplementationChanges.ShowLangPopup = vm.LangStatus;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error General Settings-SaveGeneralSetting " + ex.Message.ToString());
            }
        }
        void Handle_TouchCompleted(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {
                // Saving runs before the toast and the pop. If it throws, neither happens and the
                // popup stays open.
                SaveGeneralSetting();
                CustomToast.ShortMessage("General settings saved successfully!!!");
                // The count check avoids calling PopAsync on an empty popup stack. The call is not
                // awaited, so the handler returns before the popup is gone.
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    PopupNavigation.Instance.PopAsync();
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error General Settings-Handle_TouchCompleted " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Cancel pops without saving. The toggled vm values are overwritten from settings on the
        /// next OnAppearing.
        /// </summary>
        void CancelHandle_TouchCompleted(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            if (PopupNavigation.Instance.PopupStack.Count > 0)
            {
                PopupNavigation.Instance.PopAsync();
            }
        }

        /// <summary>
        /// Behaves like cancel: it closes without saving.
        /// </summary>
        void OnBtnClosePopup(object sender, EventArgs args)
        {
            if (PopupNavigation.Instance.PopupStack.Count > 0)
            {
                PopupNavigation.Instance.PopAsync();
            }
        }
        /// <summary>
        /// Reset switches off every setting whose "1" button is exactly opaque (Opacity == 1),
        /// setting its flag to false or "NO". Unlike the toggles, it then saves immediately.
        /// </summary>
        public void OnResetButton(object sender, EventArgs args)
        {
            try
            {
                if (DisableBtn1.Opacity == 1)
                {
                    DisableBtn1.Opacity = 0;
                    DisableBtn.Opacity = 1;

                    vm.IsDisablePopup = false;
                }
                if (BinvitationBtn1.Opacity == 1)
                {
                    BinvitationBtn1.Opacity = 0;
                    BinvitationBtn.Opacity = 1;

                    vm.IsBlockInvite = false;
                }
                if (EnableSponsorBtn1.Opacity == 1)
                {
                    EnableSponsorBtn1.Opacity = 0;
                    EnableSponsorBtn.Opacity = 1;
                    vm.IsEnableSponsor = false;
                }
                if (ExitBtn1.Opacity == 1)
                {
                    ExitBtn1.Opacity = 0;
                    ExitBtn.Opacity = 1;

                    vm.LangStatus = "NO";
                }
                // The save also writes IsPopTable, keeping the value loaded in OnAppearing.
                SaveGeneralSetting();
                CustomToast.ShortMessage("General settings Reset successfully!!!");
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error General Settings-OnResetButton " + ex.Message.ToString());
            }
        }
        /// <summary>
        /// Runs whenever the popup leaves the screen, whether by save, cancel, close or back.
        /// </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            IsPageOpen = false;
        }
        /// <summary>
        /// Returning false leaves the back button unhandled here, so the popup library's default
        /// back behaviour applies.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return false;
        }
    }
}
