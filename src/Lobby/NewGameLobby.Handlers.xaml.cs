/*
 * Handles the lobby page's user actions: sorting ring-game tables by blinds, switching between a
 * list and a grid layout, opening and closing the menu, filter and legend overlays, toggling the
 * hide-full and hide-empty filters, and opening a game table from an active entry. Most handlers
 * change flags on the view model vm, which drives what is shown, and then either rebind the table
 * collection through SetDataToList or reload through LoadLobbydata. SetDataToList binds
 * ObjLobbyTables.RingGameTables to whichever of GameTableList and GameTableGrid is visible, so
 * visibility must be set before it runs. Each handler catches its own exceptions and writes them
 * to the trace log.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Diagnostics;
using RalriBex.UtilityClasses;
using Newtonsoft.Json;
using Plugin.Settings.Abstractions;
using Plugin.Settings;
using RalriBex.Models;
using MR.Gestures;
using DLToolkit.Forms.Controls;
using RalriBex.ViewModels.Lobby;
using Rg.Plugins.Popup.Contracts;
using RalriBex.Views.Profile;

namespace RalriBex.Views.Lobby
{
    public partial class NewGameLobby : Xamarin.Forms.ContentPage, IDisposable
    {
        public void OnBlindAscDescTap(object sender, EventArgs e)
        {
            try
            {
                if (!isBlindsAscDscClicked)
                {
                    isBlindsAscDscClicked = true;
                    GameTableList.ItemsSource = null;
                    GameTableList.ItemsSource = ObjLobbyTables.RingGameTables.OrderBy(x => Convert.ToDouble(x.Blinds)).ToList();
                }
                else
                {
                    isBlindsAscDscClicked = false;
                    GameTableList.ItemsSource = null;
                    GameTableList.ItemsSource = ObjLobbyTables.RingGameTables.OrderByDescending(x => Convert.ToDouble(x.Blinds)).ToList();
                }
            }
            catch (Exception ex) { ModCommon.TraceLog("Error Lobby-OnBlindAscDescTap " + ex.Message); }
        }

        /// <summary>
        /// Only the visible view gets the collection, and the hidden view is set to null so it
        /// holds no rows while hidden; ChangeGameTableStyle relies on this after swapping
        /// visibility.
        /// </summary>
        public void SetDataToList()
        {
            try
            {
                // When there is no table object or no table collection, both views are emptied and
                // the no-data icon is shown. An empty collection shows the icon too.
                if (ObjLobbyTables != null)
                {
                    if (ObjLobbyTables.RingGameTables != null)
                    {
                        if (GameTableList.IsVisible)
                        {
                            GameTableList.ItemsSource = null;
                            GameTableList.ItemsSource = ObjLobbyTables.RingGameTables;
                            GameTableGrid.FlowItemsSource = null;
                        }
                        else
                        {
                            GameTableGrid.FlowItemsSource = null;
                            GameTableGrid.FlowItemsSource = ObjLobbyTables.RingGameTables;
                            GameTableList.ItemsSource = null;
                        }
                        // Zero tables shows the no-data icon; three tables hides it.
                        vm.IsShowNoDataFoundIcon = ObjLobbyTables.RingGameTables.Count == 0;
                    }
                    else
                    {
                        GameTableList.ItemsSource = null;
                        GameTableGrid.FlowItemsSource = null;
                        vm.IsShowNoDataFoundIcon = true;

                    }

                }
                else
                {
                    GameTableList.ItemsSource = null;
                    GameTableGrid.FlowItemsSource = null;
                    vm.IsShowNoDataFoundIcon = true;
                }
            }
            catch (Exception e)
            {
                ModCommon.TraceLog("Error Lobby-SetDataToList " + e.Message.ToString());
            }
        }




        #region "Events"
        /// <summary>
        /// Rotating a cell and finishing a pinch both switch the layout through the same method.
        /// </summary>
        private void Cell_Rotated(object sender, RotateEventArgs e)
        {
            ChangeGameTableStyle();
        }

        private void ChangeGameTable_PinchUpdated(object sender, PinchGestureUpdatedEventArgs e)
        {
            // Only the Completed status acts, so one pinch that raises many update events switches
            // the layout once.
            if (e.Status == Xamarin.Forms.GestureStatus.Completed)
            {
                ChangeGameTableStyle();
            }
        }

        /// <summary>
        /// Swaps list and grid visibility, showing the column header only with the list, and is
        /// skipped while the filter panel is open. If neither view is visible nothing is swapped,
        /// but SetDataToList still runs and binds the grid.
        /// </summary>
        public void ChangeGameTableStyle()
        {
            try
            {
                if (!vm.IsFilterVisible)
                {
                    if (GameTableList.IsVisible)
                    {
                        GameTableList.IsVisible = false;
                        GameTableGrid.IsVisible = true;
                        TableColumnHeader.IsVisible = false;
                    }
                    else if (GameTableGrid.IsVisible)
                    {
                        GameTableGrid.IsVisible = false;
                        GameTableList.IsVisible = true;
                        TableColumnHeader.IsVisible = true;
                    }
                    SetDataToList();
                }
            }
            catch (Exception e)
            {
                ModCommon.TraceLog("Error ChangeGameTableStyle " + e.Message.ToString());
            }
        }

        /// <summary>
        /// A tap on the background closes whatever overlay is open. Play-money users use
        /// IsIPhoneMenuVisible and others IsMenuVisible, matching MenuOption_OnMenuClicked. Closing
        /// the filter panel here also calls LobbyFilters.ApplyFilters before reloading.
        /// </summary>
        private void OnImageBGTap(object sender, EventArgs args)
        {
            try
            {
                if (ModCommon.IsPlayMoneyUser)
                {
                    if (vm.IsIPhoneMenuVisible == true)
                    {
                        vm.IsIPhoneMenuVisible = false;
                        vm.IsBGFrameVisible = false;
                    }
                }
                else
                {
                    if (vm.IsMenuVisible == true)
                    {
                        vm.IsMenuVisible = false;
                        vm.IsBGFrameVisible = false;
                    }
                }
                if (vm.IsLegendinfoVisible)
                {
                    vm.IsLegendinfoVisible = false;
                }

                if (vm.IsFilterVisible == true)
                {
                    vm.BtnFilterSelected = false;
                    vm.ImageFilterSource = "GameLobbyBtnFilterOff";
                    vm.IsFilterVisible = false;
                    vm.IsBGFrameVisible = false;
                    LobbyFilters.ApplyFilters();
                    LoadLobbydata();
                }
            }
            catch (Exception e)
            {
                ModCommon.TraceLog("Error OnImageBGTap " + e.Message.ToString());
            }
        }

        /// <summary>
        /// Acts as a toggle for the filter panel. Open: closes it, reloads and shows a toast,
        /// without calling ApplyFilters. Closed: opens it with the background frame and hides both
        /// menu variants, so only the filter panel is overlaid.
        /// </summary>
        public void ItemClicked_Reset(object sender, EventArgs e)
        {
            try
            {
                if (vm.IsFilterVisible == true)
                {
                    vm.BtnFilterSelected = false;
                    vm.ImageFilterSource = "GameLobbyBtnFilterOff";
                    vm.IsFilterVisible = false;
                    vm.IsBGFrameVisible = false;
                    LoadLobbydata();
                    CustomToast.ShortMessage("Game lobby settings set successfully!!!");
                }
                else
                {
                    vm.IsFilterVisible = true;
                    vm.IsBGFrameVisible = true;
                    vm.IsMenuVisible = false;
                    vm.IsIPhoneMenuVisible = false;
                }

            }
            catch (Exception ee)
            {
                ModCommon.TraceLog("Error ItemClicked_Reset" + ee.Message.ToString());
            }
        }
        #endregion

        #region "Game Logic"

        /// <summary>
        /// Takes no action and ignores its argument.
        /// </summary>
        public void OnMainLobbyItemClicked(String SomeData)
        {
        }


        public void OpenTableFromActive(object TableInfo)
        {
            try
            {
                // Posted to the main thread because it navigates and sends messages that change
                // the UI; the outer catch only covers scheduling, since the lambda runs later and
                // has its own catch.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    try
                    {
                        // Casting to dynamic makes the call bind at run time against the actual
                        // type of TableInfo.
                        ModCommon.ImplemultiTable.NotifyMultiGameTableControl((dynamic)TableInfo);

                        // The table page is requested only when no game table is open; on iOS the
                        // top modal page is popped first.
                        if (!ModCommon.IsGameTableOpen)
                        {
                            if (Device.RuntimePlatform == "iOS" && Navigation.ModalStack.Count > 0)
                                await Navigation.PopModalAsync();

                            MessagingCenter.Send<App, Boolean>((App)Application.Current, "ShowTableGameTable", true);
                        }
                        // RemoveGameLoadingPage is sent on both the success and the error path, so
                        // the loading page is removed either way.
                        MessagingCenter.Send<App>((App)Application.Current, "RemoveGameLoadingPage");
                    }
                    catch (Exception e)
                    {
                        MessagingCenter.Send<App>((App)Application.Current, "RemoveGameLoadingPage");
                        ModCommon.TraceLog("Error Lobby-OpenTableFromActive [INNER] " + e.Message.ToString() + e.StackTrace.ToString());
                    }
                });
            }
            catch (Exception e)
            {
                ModCommon.TraceLog("Error Lobby-OpenTableFromActive " + e.Message.ToString());
            }
        }
        #endregion

        #region "Menu Option"
        /// <summary>
        /// IsClick true shows the menu and the background frame, false hides both; which menu flag
        /// is used depends on IsPlayMoneyUser.
        /// </summary>
        private void MenuOption_OnMenuClicked(bool IsClick)
        {
            try
            {
                if (ModCommon.IsPlayMoneyUser)
                {
                    if (IsClick)
                    {
                        vm.IsIPhoneMenuVisible = true;
                        vm.IsBGFrameVisible = true;
                    }
                    else
                    {
                        vm.IsIPhoneMenuVisible = false;
                        vm.IsBGFrameVisible = false;
                    }
                }
                else
                {
                    if (IsClick)
                    {
                        vm.IsMenuVisible = true;
                        vm.IsBGFrameVisible = true;
                    }
                    else
                    {
                        vm.IsMenuVisible = false;
                        vm.IsBGFrameVisible = false;
                    }
                }
            }
            catch (Exception e)
            {
                ModCommon.TraceLog("Error GameLobby-MenuOption_OnMenuClicked " + e.Message.ToString());
            }
        }
        #endregion
        private void OnNickname_Tapped(object sender, EventArgs e)
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    // The profile page is pushed unless it is already the top modal page, so
                    // repeated taps do not stack copies. The push is not awaited.
                    if (Navigation.ModalStack.Count == 0 || Navigation.ModalStack.Last().GetType() != typeof(ProfilePage))
                    {
                        App.objMainUserViewModel.isBackBtnVisible = true;
                        Navigation.PushModalAsync(new ProfilePage());
                    }
                });
            }
            catch (Exception ee)
            {
                ModCommon.TraceLog("Error GameLobby-OnNickname_Tapped " + ee.Message.ToString());
            }
        }

        #region "Filter Hide Actions"

        /// <summary>
        /// The opacity of two images acts as the checkbox state: RB_HideTblImage at exactly 1 means
        /// the filter is off, so a tap turns it on and swaps to RB_HideTblImage1. Any other opacity
        /// counts as on, so the next tap turns it off. Data is reloaded after every toggle.
        /// </summary>
        private void OnHidefullTblClick(object sender, EventArgs args)
        {
            try
            {
                if (RB_HideTblImage.Opacity == 1)
                {
                    LobbyFilters.b_HideFullTbl = true;
                    RB_HideTblImage.Opacity = 0;
                    RB_HideTblImage1.Opacity = 1;
                }
                else
                {
                    LobbyFilters.b_HideFullTbl = false;
                    RB_HideTblImage.Opacity = 1;
                    RB_HideTblImage1.Opacity = 0;
                }
                LoadLobbydata();
            }
            catch (Exception e)
            {
                ModCommon.TraceLog("Error MainLobbyFilter-OnHidefullTblClick" + e.Message.ToString());
            }
        }

        /// <summary>
        /// Works like the full-table toggle: RB_HideEmpttblImage at opacity 1 means empty tables
        /// are shown, so a tap sets b_HideEmptyTbl and swaps images, then the lobby is reloaded.
        /// </summary>
        private void OnHideEmpTblClick(object sender, EventArgs args)
        {
            try
            {
                if (RB_HideEmpttblImage.Opacity == 1)
                {
                    LobbyFilters.b_HideEmptyTbl = true;
                    RB_HideEmpttblImage.Opacity = 0;
                    RB_HideEmpttblImage1.Opacity = 1;
                }
                else
                {
                    LobbyFilters.b_HideEmptyTbl = false;
                    RB_HideEmpttblImage.Opacity = 1;
                    RB_HideEmpttblImage1.Opacity = 0;
                }
                LoadLobbydata();
            }
            catch (Exception e)
            {
                ModCommon.TraceLog("Error MainLobbyFilter-OnHideEmpTblClick" + e.Message.ToString());
            }
        }

        private async void OnInfo_LegendClick(object sender, EventArgs args)
        {
            try
            {
                // Shrinks to 0.8 over 250 ms, then grows back to 1 over 250 ms. The legend is
                // shown only after both steps finish, about half a second after the tap;
                // OnImageBGTap hides it again.
                await Info_Legend.ScaleTo(0.8, 250);
                await Info_Legend.ScaleTo(1, 250);
                vm.IsLegendinfoVisible = true;
            }
            catch (Exception e)
            {
                ModCommon.TraceLog("Error MainLobbyFilter-OnHideEmpTblClick" + e.Message.ToString());
            }
        }
        #endregion

        ~NewGameLobby()
        {
            // Passing false keeps the finalizer from touching handle, which may already have been
            // finalized.
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            // After an explicit dispose, finalization is suppressed, so the finalizer's
            // Dispose(false) does not run.
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // The disposed flag makes repeated calls do nothing, so handle is disposed at most
            // once.
            if (disposed)
                return;

            if (disposing)
            {
                handle.Dispose();
            }

            disposed = true;
        }
    }
}
