/*
 * Runs a popup where the player marks which game sounds are flagged, previews them, and saves the
 * choice. The page binds to its own ProfilePageViewModel and fills the list from vm.ShowSoundList
 * when it appears. It reads the stored volume and Mute All flag from
 * SettingsImplementationChanges. Each row switches between two images through ImageOpacity1 and
 * ImageOpacity2. RB_MuteImage and RB_MuteImage1 work as a Mute All radio pair, and which one is
 * showing is judged by its Opacity. The store changes only when Save turns the rows and the radio
 * into vm flags and SaveSoundSetting copies them, or when Reset runs; closing leaves the store as
 * it was.
 */
using RalriBex.ViewModels.Profile;
using Rg.Plugins.Popup.Services;
using Rg.Plugins.Popup.Pages;
using RalriBex.UtilityClasses;
using RalriBex.NativeControls;
using RalriBex.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Essentials;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalriBex.Views.Profile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SoundSettingPopupPage : PopupPage
    {
        #region Variables

        /// <summary>
        /// Each page makes its own view model, which is the binding context and the holder of the
        /// row items.
        /// </summary>
        ProfilePageViewModel vm = new ProfilePageViewModel();
        /// <summary>
        /// Points at the same collection as the list's ItemsSource, so reading row opacities here
        /// sees what the user toggled on screen.
        /// </summary>
        IEnumerable<ProfilePageViewModel.AllSoundType> allSoundType;
        private object SelectedSound;
        /// <summary>
        /// Shared lock object for OnSoundClick.
        /// </summary>
        object mulipleClick = new object();

        public bool IsPageOpen = false;
        private static int SliderCount = 0;
        #endregion

        #region ViewLife Cycle Methods
        public SoundSettingPopupPage()
        {
            // The binding context is set before InitializeComponent so the XAML bindings resolve
            // against vm from the start.
            this.BindingContext = this.vm;
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // GetSoundList is async void, so this method goes on without waiting for it; the list
            // source and allSoundType are set only once ShowSoundList finishes.
            GetSoundList();

            try
            {
                vm.MaxVolume = SettingsImplementationChanges.MaxVolume;
                vm.IsMuteAll = SettingsImplementationChanges.IsMuteAll;
                // Opacity 1 marks the visible member of the radio pair: RB_MuteImage when Mute All
                // is stored, RB_MuteImage1 otherwise.
                if (vm.IsMuteAll)
                {
                    RB_MuteImage.Opacity = 1;
                    RB_MuteImage1.Opacity = 0;
                }
                else
                {
                    RB_MuteImage.Opacity = 0;
                    RB_MuteImage1.Opacity = 1;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error SoundSettings-OnAppearing " + ex.Message);
            }
        }


        public async void GetSoundList()
        {
            try
            {
                await vm.ShowSoundList();
                // Both targets get the same collection so the taps and Save below work on the rows
                // being shown.
                SoundList.ItemsSource = vm.SoundList;
                allSoundType = vm.SoundList;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error SoundSettings-GetSoundList " + ex.Message);
            }
        }


        private void SoundItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                if (e.Item == null)
                    return;
                // The tapped item is the row object itself, handed on for toggling.
                SoundListItemTapped(e.Item);

            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Cashier-BankItemTapped " + ex.Message);
            }

        }

        public async void SoundListItemTapped(object ObjTemp)
        {
            try
            {
                // The row is read through dynamic, so its ImageOpacity and SoundID members are
                // resolved at run time; a row without them throws and is only logged.
                dynamic data = ObjTemp;
                // Flips the row between its two images; if neither opacity is 1, the row stays as
                // it is.
                if (data.ImageOpacity2 == 1)
                {
                    data.ImageOpacity2 = 0;
                    data.ImageOpacity1 = 1;
                }
                else if (data.ImageOpacity1 == 1)
                {
                    data.ImageOpacity1 = 0;
                    data.ImageOpacity2 = 1;
                }

                // Rows with ImageOpacity2 of 1 are the marked ones. For example, after Mute All
                // marks every row, tapping one unmarks it, the others still make this list
                // non-empty, and the radio below moves off Mute All.
                List<string> soundList = allSoundType.Where(x => x.ImageOpacity2 == 1).Select(x => x.SoundID).ToList();

                if (soundList.Count > 0)
                {
                    if (RB_MuteImage.Opacity == 1)
                    {
                        RB_MuteImage.Opacity = 0;
                        RB_MuteImage1.Opacity = 1;
                    }

                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Cashier-BankListItemTapped " + ex.Message);
            }
            
        }




        public void OnSoundClick(object sender, EventArgs args)
        {
            try
            {
                lock (mulipleClick)
                {

                    // The sender is the preview Image inside a row, so its BindingContext is that
                    // row's item and supplies the SoundID to play.
                    dynamic ObjTemp = ((Image)sender).BindingContext;
                    PlaySound(ObjTemp.SoundID);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error OnSoundClick " + ex.Message);
            }

        }


        public async void OnMuteClick(object sender, EventArgs args)
        {
            try
            {
                // When Mute All is switched on, every row is marked. When it is switched off, the
                // rows keep their current state. Neither change is stored until Save.
                if (RB_MuteImage.Opacity == 0)
                {
                    RB_MuteImage.Opacity = 1;
                    RB_MuteImage1.Opacity = 0;

                    foreach (var item in vm.SoundList)
                    {
                        item.ImageOpacity1 = 0;
                        item.ImageOpacity2 = 1;
                    }
                }
                else
                {
                    RB_MuteImage.Opacity = 0;
                    RB_MuteImage1.Opacity = 1;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error OnMuteClick " + ex.Message);
            }

        }

        public void PlaySound(string soundId)
        {
            
            try
            {
                // Failures while playing are logged and do not leave this method.
                AnimationCLS.PlayGameSoundEffect(soundId);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error SoundSetting-PlaySound " + ex.Message);
            }
        }


        #endregion


        #region Sound Settings Data Submittion

        /// <summary>
        /// Copies every vm flag and MaxVolume into SettingsImplementationChanges, the same store
        /// OnAppearing reads from. Any exception is dropped without being logged.
        /// </summary>
        public void SaveSoundSetting()
        {
            try
            { 
                SettingsImplementationChanges.IsTurnEnd = vm.IsTurnEnd;
                SettingsImplementationChanges.IsCardShuffle = vm.IsCardShuffle;
                SettingsImplementationChanges.IsYourTurn = vm.IsYourTurn;
                SettingsImplementationChanges.IsPlayerFold = vm.IsPlayerFold;
                SettingsImplementationChanges.IsPlayerBet = vm.IsPlayerBet;
                SettingsImplementationChanges.IsPlayerCheck = vm.IsPlayerCheck;
                SettingsImplementationChanges.IsPlayerAllIn = vm.IsPlayerAllIn;
                SettingsImplementationChanges.IsMuteAll = vm.IsMuteAll;
                SettingsImplementationChanges.IsPlayerRaise = vm.IsPlayerRaise;
                SettingsImplementationChanges.IsCardDeal = vm.IsCardDeal;
                SettingsImplementationChanges.IsChipMove = vm.IsChipMove;
                SettingsImplementationChanges.MaxVolume = vm.MaxVolume;
            }
            catch (Exception)
            {
                
            }
        }

        #endregion

        #region CloseEvents

        private void CancelHandle_TouchCompleted(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            // The top popup is popped only when the stack has one; PopAsync is not awaited, and
            // nothing is saved on this path.
            if (PopupNavigation.Instance.PopupStack.Count > 0)
            {
                PopupNavigation.Instance.PopAsync(true);
            }
        }
        private void OnBtnClosePopup(object sender, EventArgs args)
        {
            if (PopupNavigation.Instance.PopupStack.Count > 0)
            {
                PopupNavigation.Instance.PopAsync(true);
            }
        }
        #endregion

        #region SaveEvents

        private void Handle_TouchCompleted(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {
                // The marked rows are collected before the branch, but they are used only when
                // Mute All is not selected.
                List<string> soundList = allSoundType.Where(x => x.ImageOpacity2 == 1).Select(x => x.SoundID).ToList();
                // With the Mute All radio on, every flag is set to true, whatever state the rows
                // are in.
                if (RB_MuteImage.Opacity == 1)
                {
                    

                    vm.IsMuteAll = true;
                    vm.IsTurnEnd = true;
                    vm.IsYourTurn = true;
                    vm.IsPlayerFold = true;
                    vm.IsPlayerBet = true;
                    vm.IsPlayerCheck = true;
                    vm.IsPlayerAllIn = true;
                    vm.IsPlayerRaise = true;
                    vm.IsCardDeal = true;
                    vm.IsChipMove = true;
                    vm.IsCardShuffle = true;
                }
                else if (soundList.Count >= 0)
                {
                    // Every flag is cleared first and then set again only for marked IDs, so a row
                    // that was unmarked since the last save ends up false.
                    vm.IsMuteAll = false;
                    vm.IsTurnEnd = false;
                    vm.IsCardShuffle = false;
                    vm.IsYourTurn = false;
                    vm.IsPlayerFold = false;
                    vm.IsPlayerBet = false;
                    vm.IsPlayerCheck = false;
                    vm.IsPlayerAllIn = false;
                    vm.IsMuteAll = false;
                    vm.IsPlayerRaise = false;
                    vm.IsCardDeal = false;
                    vm.IsChipMove = false;

                   

                    // Each marked SoundID turns on its matching flag, and IDs not listed here are
                    // ignored. For example, if only BET and FOLD are marked, IsPlayerBet and
                    // IsPlayerFold are true and everything else, IsMuteAll included, is false.
                    foreach (var i in soundList)
                    {
                        switch (i)
                        {
                            case "ENDTURN":
                                vm.IsTurnEnd = true;
                                break;
                            case "CARDSHUFF":
                                vm.IsCardShuffle = true;
                                break;
                            case "YOURTURN":
                                vm.IsYourTurn = true;
                                break;
                            case "POT":
                                vm.IsChipMove = true;
                                break;
                            case "DEALCARD":
                                vm.IsCardDeal = true;
                                break;
                            case "CHECK":
                                vm.IsPlayerCheck = true;
                                break;
                            case "BET":
                                vm.IsPlayerBet = true;
                                break;
                            case "RAISE":
                                vm.IsPlayerRaise = true;
                                break;
                            case "FOLD":
                                vm.IsPlayerFold = true;
                                break;
                            case "ALLIN":
                                vm.IsPlayerAllIn = true;
                                break;
                        }
                    }

                }

                // The settings are stored only after the vm flags are complete, and the popup
                // closes only after a successful save.
                SaveSoundSetting();

                CustomToast.ShortMessage("Sound settings saved successfully!!!");

                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    PopupNavigation.Instance.PopAsync(true);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Handle_TouchCompleted " + ex.Message);
            }


        }

        #endregion

        #region Additional Features

        public async void OnReset(object sender, EventArgs args)
        {

            try
            {
                // Reset sets the volume to "1" and Mute All to true, then saves them straight
                // away, without the Save button; the radio and the rows are redrawn from the store.
                vm.MaxVolume = "1";
                vm.IsMuteAll = true;
                RB_MuteImage.Opacity = 1;
                RB_MuteImage1.Opacity = 0;
                // SaveSoundSetting also writes the other flags exactly as vm holds them at this
                // moment.
                SaveSoundSetting();
                await vm.ShowSoundList();
                // The chained assignment keeps allSoundType and the list source on the new
                // collection, so later taps and saves read the rows that were just loaded.
                SoundList.ItemsSource = allSoundType = vm.SoundList;
                CustomToast.ShortMessage("Sound settings set successfully!!!");
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error SoundSetting-OnReset " + ex.Message);
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // The public IsPageOpen flag is cleared when the popup leaves the screen.
            IsPageOpen = false;
        }


        protected override bool OnBackButtonPressed()
        {

            // Returning false means this page does not handle the back press itself, so the
            // default back handling runs.
            return false;
        }
        #endregion

    }


}
