/*
 * Shows the user's open tables and a watcher list in one flow list, and a tab switches the list's
 * source between the view model's Items and WatcherItems. BindDataToListView waits for
 * vm.GetActiveTables, clears the list source and calls SetTab(ActiveTab), which reattaches the
 * current tab's collection and shows or hides the empty-list label. App messages trigger reloads,
 * watcher additions and removals, and the menu toggle. Tapping a row hands it to the multi-table
 * control, and the close box sends a close message before the row is removed. The IsTapped flag
 * makes the page ignore further taps until the current open finishes.
 */
using DLToolkit.Forms.Controls;
using RalriBex.Models;
using RalriBex.UtilityClasses;
using RalriBex.ViewModels.Lobby;
using Microsoft.Win32.SafeHandles;
using System;
using System.Runtime.InteropServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalriBex.Views.Lobby
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ActiveTablePage : ContentPage, IDisposable
    {
        /// <summary>
        /// This is also the BindingContext, and every refresh reads its Items and WatcherItems
        /// collections.
        /// </summary>
        GameLobbyViewModel vm = new GameLobbyViewModel();
        /// <summary>
        /// Holds "Active" or "Watcher" and is written only by SetTab; reloads call
        /// SetTab(ActiveTab) so the selected tab stays selected.
        /// </summary>
        string ActiveTab = "Active";
        /// <summary>
        /// Set by OnCloseTable to the plain table id for a table row, otherwise to the tournament
        /// id, a hyphen and the table id, so tournament 12 with table 3 gives "12-3".
        /// </summary>
        string TableID;
        /// <summary>
        /// The last tapped row, kept so OnTableTap can pass it on after the loading popup has been
        /// awaited.
        /// </summary>
        object TableData;
        /// <summary>
        /// Set on the first tap; cleared when OnTableTap finishes or fails, on a failed tap, and in
        /// OnAppearing, so taps made in between do nothing.
        /// </summary>
        bool IsTapped;
        bool disposed;
        /// <summary>
        /// Created with ownsHandle false, so disposing it does not release the wrapped value.
        /// </summary>
        SafeHandle handle = new SafeFileHandle(IntPtr.Zero, false);

        public ActiveTablePage()
        {
            // The view model is bound before the XAML is loaded.
            BindingContext = vm;
            InitializeComponent();
            // Subscriptions use Application.Current as the source. MainTabPage drops those of an
            // earlier page (ModCommon.UnsubscribeMessage()) before it builds this one, so only the
            // latest page reacts to these messages.
            vm.UpdateActiveTableLobby += () =>
            {
                // Raised by the view model and reloads the list the same way OnAppearing does.
                BindDataToListView();
            };

            // Menuoption toggles the menu instead of setting it, so every message flips its
            // visibility.
            MessagingCenter.Subscribe<App>(Application.Current, "SetMenuOptionTabActive", (sender) =>
            {
                Menuoption();
            });

            MessagingCenter.Subscribe<App>(Application.Current, "ActiveTableList", (sender) =>
            {
                GetActiveTablesCount();
            });
            MessagingCenter.Subscribe<App>(Application.Current, "LoadValuesAfterLogin", (sender) =>
            {
                GetActiveTablesCount();
            });
            MessagingCenter.Subscribe<App, TournamentInfo>(Application.Current, "AddTourneyWatcherTables", (sender, ObjData) =>
            {
                vm.AddWatcherTourney(ObjData);
            });
            MessagingCenter.Subscribe<App, string>(Application.Current, "RemoveTourneyWatcherTables", (sender, TableId) =>
            {
                vm.CloseWatcherFromTable(TableId);
                // SetTab reassigns the current tab's collection so the list and the empty label
                // reflect the removal.
                SetTab(ActiveTab);
            });
            MessagingCenter.Subscribe<App>(Application.Current, "ActiveTableListAndCount", (sender) =>
            {
                // The refresh is started on the UI thread; UpdateActivePlayerList catches its own
                // errors after the delay.
                Device.BeginInvokeOnMainThread(() =>
                {
                    try
                    {
                        UpdateActivePlayerList();
                    }
                    catch (Exception)
                    {
                    }
                });
            });
        }

        public async void UpdateActivePlayerList()
        {
            try
            {
                // Waits four seconds, then starts the count and the list reload; both are async
                // void, so neither waits for the other.
                await System.Threading.Tasks.Task.Delay(4000);
                GetActiveTablesCount();
                BindDataToListView();
            }
            catch (Exception)
            {
            }
        }

        public async void GetActiveTablesCount()
        {
            // After the count is fetched, an empty action is posted to the main thread, so this
            // method updates no control itself.
            await vm.GetActiveTablesCount();

            Device.BeginInvokeOnMainThread(() =>
            {
            });
        }

        public void Menuoption()
        {
            try
            {
                // Play-money users get IPhoneMenuOption and other users get MenuOption, and
                // FrameTourn is shown or hidden together with whichever menu applies.
                if (ModCommon.IsPlayMoneyUser)
                {
                    if (IPhoneMenuOption.IsVisible)
                    {
                        IPhoneMenuOption.IsVisible = false;
                        FrameTourn.IsVisible = false;
                    }
                    else
                    {
                        IPhoneMenuOption.IsVisible = true;
                        FrameTourn.IsVisible = true;
                    }
                }
                else
                {
                    if (MenuOption.IsVisible)
                    {
                        MenuOption.IsVisible = false;
                        FrameTourn.IsVisible = false;
                    }
                    else {

                        MenuOption.IsVisible = true;
                        FrameTourn.IsVisible = true;


                    }

                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// A background tap only closes an open menu and never opens one, unlike Menuoption.
        /// </summary>
        private void OnImageBGTap(object sender, EventArgs args)
        {
            try
            {
                if (ModCommon.IsPlayMoneyUser)
                {
                    if (IPhoneMenuOption.IsVisible)
                    {
                        IPhoneMenuOption.IsVisible = false;
                        FrameTourn.IsVisible = false;
                    }
                }
                else
                {
                    if (MenuOption.IsVisible)
                    {
                        MenuOption.IsVisible = false;
                        FrameTourn.IsVisible = false;
                    }
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error OnImageBGTap " + ex.Message);
            }
        }

        public async void OnCloseTable(object sender, EventArgs args)
        {
            try
            {
                // The list is disabled and busy is shown while the close is sent; both are
                // restored right after the message, before the row is removed.
                ActiveTableList.IsEnabled = false;
                vm.IsBusy = true;
                // sender is the BoxView in the row template, and its BindingContext is the row's
                // ActiveTableTabModel.
                var ObjBindData = (BoxView)sender;
                var ObjData = (GameLobbyViewModel.ActiveTableTabModel)ObjBindData.BindingContext;
                if (ObjData.IsTable)
                {

                    TableID = ObjData.tableid.ToString();

                }
                else
                {
                    TableID = ObjData.Tournamentid.ToString() + "-" + ObjData.tableid.ToString();
                }
                // Another subscriber carries out the close; this page only updates its own lists
                // afterwards.
                MessagingCenter.Send<App, string>((App)Application.Current, "CloseTableFromActiveList", TableID);

                ActiveTableList.IsEnabled = true;
                vm.IsBusy = false;

                vm.RemoveWatcherTourney(ObjData);
                // Rebinds whichever tab is current so the removed row disappears.
                SetTab(ActiveTab);

            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ActiveTab-OnCloseTable " + ex.Message);
            }

        }

        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                // Clears a tap guard that may still be set from before the page was hidden.
                IsTapped = false;
                BindDataToListView();

                // Runs at the same time as BindDataToListView without waiting for it.
                GetActiveTablesCount();
                // Passing false hides whichever menu applies each time the page appears.
                MenuOption_OnMenuClicked(false);

            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ActiveTab-OnAppearing " + ex.Message);
            }
        }

        public async void BindDataToListView()
        {
            try
            {
                vm.IsBusy = true;
                ActiveTableList.IsEnabled = false;
                await vm.GetActiveTables();

                // Clearing the source first means that assigning the same collection again in
                // SetTab still counts as a change to the list.
                ActiveTableList.FlowItemsSource = null;
                SetTab(ActiveTab);
                ActiveTableList.IsEnabled = true;

                vm.IsBusy = false;
            }
            catch (Exception ex)
            {
                // On failure the list is re-enabled and busy is cleared so the page does not stay
                // locked.
                ActiveTableList.IsEnabled = true;
                vm.IsBusy = false;
                ModCommon.TraceLog("Error ActiveTab-BindDataToListView " + ex.Message);
            }
        }

        async void Handle_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {

                // Items without data, such as those sent on deselection, are ignored.
                if (e.Item == null)
                    return;
                if (!IsTapped)
                {
                    IsTapped = true;
                    TableData = e.Item;
                    // The loading popup is awaited before the table is opened; OnTableTap is not
                    // awaited, and the guard is reset from inside it.
                    await ModCommon.ShowGamePageLoading();

                    OnTableTap();
                   
                }
                

            }
            catch (Exception ex)
            {
                IsTapped = false;
                ModCommon.TraceLog("Error ActiveTables-Handle_ItemTapped " + ex.Message);
            }
        }

        public async System.Threading.Tasks.Task OnTableTap()
        {
            // The returned Task completes once the work is queued, not when the table has opened.
            Device.BeginInvokeOnMainThread(async () => {
                try
                {
                    // The dynamic cast makes the overload be chosen by the row's runtime type.
                    ModCommon.ImplemultiTable.NotifyMultiGameTableControl((dynamic)TableData);
                    if (!ModCommon.IsGameTableOpen)
                    {
                        // The game-table view is requested only when no game table is open yet.
                        MessagingCenter.Send<App, bool>((App)Application.Current, "ShowTableGameTable", true);
                    }
                    ModCommon.ClosePopupPage();
                    // The guard is released only after the table has been handed over and the
                    // popup closed.
                    IsTapped = false;
                }

                catch (Exception e)
                {
                    IsTapped = false;
                    ModCommon.TraceLog("Error ActiveTables-OpenTableFromActive [INNER] " + e.Message + e.StackTrace);
                }
            });
        }

        void Active_Clicked(object sender, EventArgs e)
        {
            try
            {
                SetTab("Active");
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ActiveTables-Active_Clicked " + ex.Message);
            }
        }
        void Watcher_Clicked(object sender, EventArgs e)
        {
            try
            {
                SetTab("Watcher");
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ActiveTables-Watcher_Clicked " + ex.Message);
            }
        }

        void SetTab(string Header)
        {
            try
            {
                // A header other than "Active" or "Watcher" leaves the tab and the list unchanged.
                if (Header == "Active")
                {
                    ImgActiveTabBG.Opacity = 1;
                    ImgWatcherTabBG.Opacity = 0;
                    ActiveTab = "Active";
                    ActiveTableList.FlowItemsSource = vm.Items;
                    // When the collection is null, the empty label keeps its previous visibility.
                    if (vm.Items != null)
                    {
                        if (vm.Items.Count > 0)
                        {
                            lblActiveTable.IsVisible = false;
                        }
                        else
                        {
                            lblActiveTable.IsVisible = true;
                        }
                    }
                }
                else if (Header == "Watcher")
                {
                    ImgWatcherTabBG.Opacity = 1;
                    ImgActiveTabBG.Opacity = 0;
                    ActiveTab = "Watcher";
                    ActiveTableList.FlowItemsSource = vm.WatcherItems;
                    if (vm.WatcherItems != null)
                    {
                        if (vm.WatcherItems.Count > 0)
                        {
                            lblActiveTable.IsVisible = false;
                        }
                        else
                        {
                            lblActiveTable.IsVisible = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ActiveTab-SetTab " + ex.Message);
            }
        }

        /// <summary>
        /// Sets visibility directly from IsClick instead of toggling it; OnAppearing calls it with
        /// false to hide the menu.
        /// </summary>
        void MenuOption_OnMenuClicked(bool IsClick)
        {
            try
            {
                if (ModCommon.IsPlayMoneyUser) //Play Money User
                {
                    //Clicked
                    if (IsClick)
                    {

                        IPhoneMenuOption.IsVisible = true;
                        FrameTourn.IsVisible = true;
                    }
                    else
                    {

                        IPhoneMenuOption.IsVisible = false;
                        FrameTourn.IsVisible = false;
                    }
                }
                else
                {
                    //Clicked
                    if (IsClick)
                    {

                        MenuOption.IsVisible = true;
                        FrameTourn.IsVisible = true;
                    }
                    else
                    {

                        MenuOption.IsVisible = false;
                        FrameTourn.IsVisible = false;

                    }
                }

            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ActiveTab-MenuOption_OnMenuClicked " + ex.Message);
            }
        }

        #region  IDisposable members

        /// <summary>
        /// The finalizer takes the non-disposing path, leaving the handle to its own finalizer;
        /// the disposed flag makes repeat calls no-ops.
        /// </summary>
        ~ActiveTablePage()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only the SafeHandle field is released; the MessagingCenter subscriptions are dropped
        /// by ModCommon.UnsubscribeMessage().
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            // Makes a repeated Dispose call or a later finalizer run do nothing.
            if (disposed)
            {
                return;
            }

            if (disposing)
            {
                // The handle is touched only on the disposing path, which Dispose() takes before
                // suppressing finalization.
                handle.Dispose();
            }

            disposed = true;
        }
        #endregion



    }
}
