/*
 * Runs the lobby's table-opening flow and its game-type tabs for this partial page class. A table
 * tap first passes CanOpenTable's open-table limit. For tables flagged for location, it then
 * checks permission and device GPS and stores the fetched coordinates in ModCommon's shared
 * fields. Next it either shows a password popup or calls GetProtectedCommand directly, which opens
 * the table through OnGoToTable. IsTapped and vm.IsBusy are shared flags, and each exit on a
 * failed check clears IsTapped so a later tap can proceed. Tab handlers go through SetGameType,
 * which updates the selection flags, images and LobbyFilters, then reloads through LoadLobbydata.
 * The buy-in toggle re-sorts the loaded ObjLobbyTables.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using RalriBex.Models;
using RalriBex.UtilityClasses;
using RalriBex.ViewModels.Lobby;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalriBex.Views.Lobby
{
    public partial class NewGameLobby : ContentPage
    {
        /// <summary>
        /// Called whne lobby tableview itemtap event is fired
        /// </summary>
        public async Task OnTapOpenGameTable()
        {
            // Any exception along the flow resets IsTapped and IsBusy, closes the open popup and
            // logs, so a failed tap never leaves the lobby stuck busy.
            try
            {
                // The table id is passed as a string because CanOpenTable looks it up in
                // ModCommon.ActiveGameList; false means the open-table limit is reached for a
                // table that is not already open.
                if (CanOpenTable(ObjLobbyData.tableid.ToString()))
                {
                    ///checking if table having gli permission
                    if (ObjLobbyData.IsGPSEnable)
                    {
                        // The device GPS state is read through the platform service before any
                        // permission check, and it is tested only after the permission branch
                        // below passes.
                        IGPSPermission gps = DependencyService.Get<IGPSPermission>();
                        //checking for device gps is on or off
                        bool isDeviceGPSIsEnable = gps.IsLocationEnabled();
                        // On iOS the app permission check is skipped entirely, so only the device
                        // GPS state and the location fetch decide whether the tap continues.
                        if (Device.RuntimePlatform != Device.iOS)
                        {
                            ///checking for app is having gps permission or not
                            var status = await CrossPermissions.Current.CheckPermissionStatusAsync(Plugin.Permissions.Abstractions.Permission.Location);
                            // Any status other than Granted ends this tap, even after a permission
                            // request, so the user must tap the table again once permission is
                            // given.
                            if (status != Plugin.Permissions.Abstractions.PermissionStatus.Granted)
                            {
                                // A Denied status shows the GPS popup in its permission mode; any
                                // other non-granted status asks the system for location permission
                                // instead.
                                if (status == Plugin.Permissions.Abstractions.PermissionStatus.Denied)
                                {
                                    await PopupNavigation.Instance.PushAsync(new CommanPages.GPSPopup(iFromPermission: true, isPlayerSited: false));
                                } else
                                {
                                    await Plugin.Permissions.CrossPermissions.Current.RequestPermissionsAsync(Plugin.Permissions.Abstractions.Permission.Location);
                                }
                                // Clearing IsTapped here lets the next tap on a table run the
                                // whole flow again.
                                IsTapped = false;
                                return;
                            }
                        }

                        ///if app is having permission for gps than checking for device gps status
                        if (!isDeviceGPSIsEnable)
                        {
                            // The popup is shown in its device-GPS mode (iFromPermission false)
                            // because the app permission is fine but location is switched off on
                            // the device.
                            await PopupNavigation.Instance.PushAsync(new CommanPages.GPSPopup(iFromPermission: false, isPlayerSited: false));
                            IsTapped = false;
                            return;
                        }

                        ///all permission are good, get lat and long
                        vm.IsBusy = true;
                        // Requests the best accuracy with a 10-second timeout; the call can return
                        // null, which the branch below handles.
                        Xamarin.Essentials.Location objLocation = await Xamarin.Essentials.Geolocation.GetLocationAsync(
                                new GeolocationRequest(GeolocationAccuracy.Best, TimeSpan.FromSeconds(10))
                            );
                        if (objLocation != null)
                        {
                            // Coordinates are kept as strings in shared ModCommon fields so later
                            // code can read the player's position after this method returns.
                            ModCommon.MYLATITUDE = Convert.ToString(objLocation.Latitude);
                            ModCommon.MYLONGITUDE = Convert.ToString(objLocation.Longitude);
                        } else
                        {
                            // With no location fix, the shared coordinates are reset to "0.0" and
                            // the tap is abandoned, so stale coordinates from an earlier fix are
                            // not carried into this table.
                            ModCommon.MYLATITUDE = "0.0";
                            ModCommon.MYLONGITUDE = "0.0";
                            vm.IsBusy = false;
                            IsTapped = false;
                            return;
                        }
                    }

                    // Password tables go through the popup, whose ProtectedTableCommand event
                    // later calls GetProtectedCommand with the check result; open tables skip
                    // straight to it.
                    if (ObjLobbyData.IsPassword)
                    {
                        PasswordProtectedPanel ObjPopup = new PasswordProtectedPanel(ObjLobbyData);
                        // The handler is attached before the popup is pushed so the password
                        // result always reaches GetProtectedCommand.
                        ObjPopup.ProtectedTableCommand += GetProtectedCommand;
                        await PopupNavigation.Instance.PushAsync(ObjPopup);
                    } else
                    {
                        // A table without a password is treated as if the password was accepted,
                        // so both paths share one navigation step.
                        await GetProtectedCommand(true);
                    }
                } else
                {
                    // The limit was reached for a new table, so the tap is released and the user
                    // is told the maximum instead of opening anything.
                    IsTapped = false;
                    
                    await ModCommon.ClosePopupPage();
                    CustomToast.LongMessage("You can play " + ModCommon.MaxTableOpenCount.ToString() + " tables at a time!!!");
                }
            }
            catch (Exception ex)
            {
                // IsBusy is cleared here too because the exception may come after it was set for
                // the location fetch.
                IsTapped = false;
                vm.IsBusy = false;
                await ModCommon.ClosePopupPage();
                ModCommon.TraceLog("Error Lobby-Handle_ItemTapped [INNER]" + ex.Message.ToString());
            }

        }

        /// <summary>
        /// Set fpr password protected panel
        /// </summary>
        /// <param name="IsPasswordOK"></param>
        /// <returns></returns>
        async Task GetProtectedCommand(bool IsPasswordOK)
        {
            // Receives the password result, or true directly for open tables, and either starts
            // navigation or undoes the tap.
            try
            {
                // IsBusy is set and left on here; the tap flags are not cleared on success because
                // the page moves on to the table.
                if (IsPasswordOK)
                {
                    vm.IsBusy = true;
                    // Navigation to the table is queued on the main thread, since the call can
                    // arrive from the popup's event.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        OnGoToTable(ObjLobbyData);
                    });
                }
                else
                {
                    // A rejected password releases the tap, clears the busy state and closes the
                    // popup so the lobby is usable again.
                    IsTapped = false;
                    vm.IsBusy = false;
                    await ModCommon.ClosePopupPage();
                }
            }
            catch (Exception ex)
            {
                // Only IsTapped is reset on an exception here, so the tap can be retried.
                IsTapped = false;
                ModCommon.TraceLog( "Error Lobby-GetProtectedCommand " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Method for checking the open table limit
        /// </summary>
        /// <returns></returns>
        public bool CanOpenTable(string TableId)
        {
            // Decides whether a table may be opened. Example: with MaxTableOpenCount 4 and four
            // open tables including "12", id "12" returns true and "13" returns false.
            try
            {

                // A table already in ActiveGameList is always allowed, because reopening it does
                // not add another entry toward the limit.
                if (ModCommon.ActiveGameList.ContainsKey(TableId))
                {
                    ///table already exists in the table so getting faster
                    return true;
                }
                else
                {
                    ///checking for table open limit, if we have more table open than max settled value
                    if (ModCommon.ActiveGameList.Count >= ModCommon.MaxTableOpenCount)
                    {
                        // Count at or above the maximum blocks any new table.
                        return false;
                    }
                    else
                    {
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are only logged; execution then falls through to the final return, so an
                // exception allows the table.
                ModCommon.TraceLog(string.Format("GameTable - SetTableLimit {0} {1}", ex.Message, ex.StackTrace));
            }
            return true;
        }

        /// <summary>
        /// Method for set filter type on lobby
        /// </summary>
        /// <returns></returns>
        public void SetGameType(string FilterType)
        {
            try
            {
                // Each tab case runs only when that tab is not already selected. It turns its own
                // flag and image on and every other tab's off, then sets LobbyFilters.GameType
                // before calling the matching LobbyFilters method.
                switch (FilterType)
                {
                    case "ALL":
                        #region "ALL Filters"

                        // Re-tapping the selected tab skips the state reset, but the lobby still
                        // reloads below.
                        if (!vm.BtnAllSelected)
                        {

                            vm.BtnAllSelected = true;
                            vm.BtnTexasSelected = false;
                            vm.BtnPLOSelected = false;
                            vm.BtnHiLoSelected = false;
                            vm.Btn5CardsSelected = false;
                            vm.BtnFilterSelected = false;
                            vm.Btn6CardsSelected =false;
                            vm.Btn7CardsSelected = false;

                            vm.ImageAllSource = "GameLobbyBtnAllOn";
                            vm.ImageTexasSource = "GameLobbyBtnTexasOff";
                            vm.ImagePLOSource = "GameLobbyBtnPLOOff";
                            vm.ImageHILOSource = "GameLobbyBtnHILOOff";
                            vm.Image5CardsSource = "GameLobbyBtn5CardsOff";
                            vm.ImageFilterSource = "GameLobbyBtnFilterOff";

                            vm.Image6CardsSource = "GameLobbyBtn6CardsOff";
                            vm.Image7CardsSource = "GameLobbyBtn7CardsOff";

                            // GameType is assigned before LobbyFilters.SetGameType is called.
                            LobbyFilters.GameType = "AT";
                            LobbyFilters.SetGameType();
                        }
                        #endregion
                        break;
                    case "TEXAS":
                        #region "Texas Filters"
                        if (!vm.BtnTexasSelected)
                        {
                            vm.BtnTexasSelected = true;
                            vm.BtnAllSelected = false;
                            vm.BtnPLOSelected = false;
                            vm.BtnHiLoSelected = false;
                            vm.Btn5CardsSelected = false;
                            vm.BtnFilterSelected = false;
                            vm.Btn6CardsSelected = false;
                            vm.Btn7CardsSelected = false;

                            vm.ImageTexasSource = "GameLobbyBtnTexasOn";
                            vm.ImageAllSource = "GameLobbyBtnAllOff";
                            vm.ImagePLOSource = "GameLobbyBtnPLOOff";
                            vm.ImageHILOSource = "GameLobbyBtnHILOOff";
                            vm.Image5CardsSource = "GameLobbyBtn5CardsOff";
                            vm.ImageFilterSource = "GameLobbyBtnFilterOff";

                            vm.Image6CardsSource = "GameLobbyBtn6CardsOff";
                            vm.Image7CardsSource = "GameLobbyBtn7CardsOff";

                            // The Texas code is set before SetTexasTab.
                            LobbyFilters.GameType = "TX";
                            LobbyFilters.SetTexasTab();
                        }
                        #endregion
                        break;
                    case "PLO":
                        #region "PLO Filters"
                        if (!vm.BtnPLOSelected)
                        {
                            vm.BtnPLOSelected = true;
                            vm.BtnAllSelected = false;
                            vm.BtnTexasSelected = false;
                            vm.BtnHiLoSelected = false;
                            vm.Btn5CardsSelected = false;
                            vm.BtnFilterSelected = false;
                            vm.Btn6CardsSelected = false;
                            vm.Btn7CardsSelected = false;

                            vm.ImagePLOSource = "GameLobbyBtnPLOOn";
                            vm.ImageAllSource = "GameLobbyBtnAllOff";
                            vm.ImageTexasSource = "GameLobbyBtnTexasOff";
                            vm.ImageHILOSource = "GameLobbyBtnHILOOff";
                            vm.Image5CardsSource = "GameLobbyBtn5CardsOff";
                            vm.ImageFilterSource = "GameLobbyBtnFilterOff";

                            vm.Image6CardsSource = "GameLobbyBtn6CardsOff";
                            vm.Image7CardsSource = "GameLobbyBtn7CardsOff";

                            // The PLO tab sets its own code and calls SetOmahaTab.
                            LobbyFilters.GameType = "OH";
                            LobbyFilters.SetOmahaTab();
                        }
                        #endregion
                        break;
                    case "HILO":
                        #region "HILO Filters"
                        if (!vm.BtnHiLoSelected)
                        {
                            vm.BtnHiLoSelected = true;
                            vm.BtnAllSelected = false;
                            vm.BtnTexasSelected = false;
                            vm.BtnPLOSelected = false;
                            vm.Btn5CardsSelected = false;
                            vm.BtnFilterSelected = false;
                            vm.Btn6CardsSelected = false;
                            vm.Btn7CardsSelected = false;

                            vm.ImageHILOSource = "GameLobbyBtnHILOOn";
                            vm.ImageAllSource = "GameLobbyBtnAllOff";
                            vm.ImageTexasSource = "GameLobbyBtnTexasOff";
                            vm.ImagePLOSource = "GameLobbyBtnPLOOff";
                            vm.Image5CardsSource = "GameLobbyBtn5CardsOff";
                            vm.ImageFilterSource = "GameLobbyBtnFilterOff";

                            vm.Image6CardsSource = "GameLobbyBtn6CardsOff";
                            vm.Image7CardsSource = "GameLobbyBtn7CardsOff";

                            // Here the code is the same text as the tab key.
                            LobbyFilters.GameType = "HILO";
                            LobbyFilters.SetOmahaHILOTab();
                        }
                        #endregion
                        break;
                    case "5CARD":
                        #region "5CARD Filters"
                        if (!vm.Btn5CardsSelected)
                        {
                            vm.Btn5CardsSelected = true;
                            vm.BtnAllSelected = false;
                            vm.BtnTexasSelected = false;
                            vm.BtnPLOSelected = false;
                            vm.BtnHiLoSelected = false;
                            vm.BtnFilterSelected = false;
                            vm.Btn6CardsSelected = false;
                            vm.Btn7CardsSelected = false;

                            vm.Image5CardsSource = "GameLobbyBtn5CardsOn";
                            vm.ImageAllSource = "GameLobbyBtnAllOff";
                            vm.ImageTexasSource = "GameLobbyBtnTexasOff";
                            vm.ImagePLOSource = "GameLobbyBtnPLOOff";
                            vm.ImageHILOSource = "GameLobbyBtnHILOOff";
                            vm.ImageFilterSource = "GameLobbyBtnFilterOff";

                            vm.Image6CardsSource = "GameLobbyBtn6CardsOff";
                            vm.Image7CardsSource = "GameLobbyBtn7CardsOff";

                            // The 5-card, 6-card and 7-card tabs each pass their key text as the
                            // code and call their own tab method.
                            LobbyFilters.GameType = "5CARD";
                            LobbyFilters.SetOmaha5CardTab();
                        }
                        #endregion
                        break;

                    case "6CARD":
                        #region "6CARD Filters"
                        if (!vm.Btn6CardsSelected)
                        {
                            vm.Btn6CardsSelected = true;
                            vm.Btn7CardsSelected = false;
                            vm.Btn5CardsSelected = false;
                            vm.BtnAllSelected = false;
                            vm.BtnTexasSelected = false;
                            vm.BtnPLOSelected = false;
                            vm.BtnHiLoSelected = false;
                            vm.BtnFilterSelected = false;

                            vm.Image6CardsSource = "GameLobbyBtn6CardsOn";
                            vm.Image7CardsSource = "GameLobbyBtn7CardsOff";
                            vm.Image5CardsSource = "GameLobbyBtn5CardsOff";
                            vm.ImageAllSource = "GameLobbyBtnAllOff";
                            vm.ImageTexasSource = "GameLobbyBtnTexasOff";
                            vm.ImagePLOSource = "GameLobbyBtnPLOOff";
                            vm.ImageHILOSource = "GameLobbyBtnHILOOff";
                            vm.ImageFilterSource = "GameLobbyBtnFilterOff";

                            // The 6-card tab sets its code and calls SetOmaha6CardTab.
                            LobbyFilters.GameType = "6CARD";
                            LobbyFilters.SetOmaha6CardTab();
                        }
                        #endregion
                        break;
                    case "7CARD":
                        #region "7CARD Filters"
                        if (!vm.Btn7CardsSelected)
                        {
                            vm.Btn7CardsSelected = true;
                            vm.Btn6CardsSelected = false;
                            vm.Btn5CardsSelected = false;
                            vm.BtnAllSelected = false;
                            vm.BtnTexasSelected = false;
                            vm.BtnPLOSelected = false;
                            vm.BtnHiLoSelected = false;
                            vm.BtnFilterSelected =false;

                            vm.Image7CardsSource = "GameLobbyBtn7CardsOn";
                            vm.Image6CardsSource = "GameLobbyBtn6CardsOff";
                            vm.Image5CardsSource = "GameLobbyBtn5CardsOff";
                            vm.ImageAllSource = "GameLobbyBtnAllOff";
                            vm.ImageTexasSource = "GameLobbyBtnTexasOff";
                            vm.ImagePLOSource = "GameLobbyBtnPLOOff";
                            vm.ImageHILOSource = "GameLobbyBtnHILOOff";
                            vm.ImageFilterSource = "GameLobbyBtnFilterOff";

                            LobbyFilters.GameType = "7CARD";
                            // The 7-card tab sets its code and calls SetOmaha7CardTab.
                            LobbyFilters.SetOmaha7CardTab();
                        }
                        #endregion
                        break;

                    // Filter is not a game-type tab: it leaves the other tabs' flags unchanged,
                    // shows the filter panel and background frame, and hides both menus.
                    case "FILTER":
                        #region "Filters"
                        if (!vm.BtnFilterSelected)
                        {
                            vm.BtnFilterSelected = true;
                            vm.ImageFilterSource = "GameLobbyBtnFilterOn";

                            vm.IsFilterVisible = true;
                            vm.IsBGFrameVisible = true;
                            vm.IsMenuVisible = false;
                            vm.IsIPhoneMenuVisible = false;
                        }
                        #endregion
                        break;
                }
                // Every value except FILTER reloads the lobby. This includes an already selected
                // tab and any text that matches no case.
                if (FilterType != "FILTER")
                {
                    LoadLobbydata();
                }

            }
            catch (Exception ex)
            {
                // Exceptions from the switch or from starting the reload are logged and swallowed.
                ModCommon.TraceLog(string.Format("Hand Replayer SetHandFilterType() {0} {1}", ex.Message, ex.StackTrace));
            }
        }

        /// <summary>
        /// Called when lable take to send to all tab
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void OnTabAll_Tapped(object sender, EventArgs e)
        {
            // Each tab handler only forwards a fixed key to SetGameType, which must match one of
            // its case labels.
            SetGameType("ALL");
        }
        /// <summary>
        /// Called when lable take to send to Texas tab
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void OnTabTexas_Tapped(object sender, EventArgs e)
        {
            SetGameType("TEXAS");
        }
        /// <summary>
        /// Called when lable take to send to All PLO
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void OnTabPLO_Tapped(object sender, EventArgs e)
        {
            SetGameType("PLO");
        }
        /// <summary>
        /// Called when lable take to send to All HILO
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void OnTabHILO_Tapped(object sender, EventArgs e)
        {
            SetGameType("HILO");
        }
        /// <summary>
        /// Called when lable take to send to All 5 Card
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void OnTab5Card_Tapped(object sender, EventArgs e)
        {
            SetGameType("5CARD");
        }
        /// <summary>
        /// Called when lable take to send to All 6 Card
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void OnTab6Card_Tapped(object sender, EventArgs e)
        {
            SetGameType("6CARD");
        }
        /// <summary>
        /// Called when lable take to send to All 7 Card
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void OnTab7Card_Tapped(object sender, EventArgs e)
        {
            SetGameType("7CARD");
        }
        /// <summary>
        /// called when filter button clicked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void OnTabFilter_Tapped(object sender, EventArgs e)
        {
            SetGameType("FILTER");
        }


        /// <summary>
        /// Making service call to get data for the new lobby and
        /// setting data to view
        /// </summary>
        public async void LoadLobbydata()
        {
            // Declared async void, so callers cannot await it; all failures are caught here, and
            // SetGameType continues before the data arrives.
            try
            {
                // The no-data icon is hidden before the request so it does not stay up from an
                // earlier empty result.
                vm.IsShowNoDataFoundIcon = false;
                vm.IsBusy = true;

                // Replaces ObjLobbyTables, which the buy-in sort handler later reads, and then
                // binds the new data through SetDataToList.
                ObjLobbyTables = await vm.GetLobbyTables();
                SetDataToList();
                vm.IsBusy = false;
            }
            catch (Exception ex)
            {
                vm.IsBusy = false;
                ModCommon.TraceLog( "Error Lobby-LoadLobbydata " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Sorting BuyIn in desc or asc oreder depond on the toggle
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void OnBuyInAscDescTap(object sender, EventArgs e)
        {
            // Alternates on each tap: the first tap sorts ascending, the next descending, and so
            // on, always starting from the loaded RingGameTables.
            try
            {
                if (!isBuyInAscDscClicked)
                {
                    isBuyInAscDscClicked = true;
                    // ItemsSource is cleared and then reassigned, so the list rebinds to the new
                    // sorted copy.
                    GameTableList.ItemsSource = null;
                    // Max_Limit is converted to double so it sorts by number. Example: "200",
                    // "50", "1000" give 50, 200, 1000, where a text sort would put "1000" first.
                    GameTableList.ItemsSource = ObjLobbyTables.RingGameTables.OrderBy(x => Convert.ToDouble(x.Max_Limit)).ToList();
                }
                else
                {
                    isBuyInAscDscClicked = false;
                    GameTableList.ItemsSource = null;
                    GameTableList.ItemsSource = ObjLobbyTables.RingGameTables.OrderByDescending(x => Convert.ToDouble(x.Max_Limit)).ToList();
                }
            }
            catch (Exception ex)
            {
                // A Max_Limit value that cannot be converted to double, or a lobby not yet loaded,
                // ends here and leaves the current list unchanged.
                ModCommon.TraceLog("Error Lobby-OnBuyInAscDescTap " + ex.Message);
            }
        }

    }
}
