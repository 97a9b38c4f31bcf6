/*
 * Runs a popup that shows a player's hand history, moving between a list of past hands and the
 * action-by-action detail of one hand. On appearing it loads the list, and if the list holds any
 * hands it opens on the detail panel. Tapping a row passes that hand number to OnHandTap, which
 * fetches the hand from the web API and binds its actions to the detail list. IsTourney picks
 * between the cash request and the tournament request. Callers set HandGameId, TourneyId and
 * IsTourney before showing the page, because the requests parse them to integers. On disappearing
 * it clears both lists and raises PopupClose.
 */
using RalriBex.Models;
using RalriBex.UtilityClasses;
using RalriBex.ViewModels.GameTables;
using RalriBex.WebCall;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalriBex.Views.CocossharpGameTable.POPUPPAGES
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PlayerHandHistory : PopupPage, IDisposable
    {
        /// <summary>
        /// View model used as the BindingContext; OnHandTap writes the current hand number and
        /// start date into it.
        /// </summary>
        private GameTablePopupViewModel vm = new GameTablePopupViewModel();
        /// <summary>
        /// Filled by LoadHandHistory during OnAppearing; its count decides which panel the page
        /// opens on.
        /// </summary>
        public ObservableCollection<object> objHandHistoryList;
        public bool IsPageOpen = false;
        public bool IsTourney = false;
        public event PopupCloseDelegate PopupClose;
        public event PopupCommandDelegate PopupCommand;
        /// <summary>
        /// Holds the most recently fetched hand; each tap replaces it.
        /// </summary>
        HandHistoryDetails HandData = null;
        public string Blinds = "";
        public string HandGameId = "";
        public string TourneyId = "";
        bool disposed;
        /// <summary>
        /// Wraps a zero pointer and does not own it; only Dispose(true) releases it.
        /// </summary>
        System.Runtime.InteropServices.SafeHandle handle = new Microsoft.Win32.SafeHandles.SafeFileHandle(IntPtr.Zero, false);

        public PlayerHandHistory()
        {
            // Gives the current-hand number the value "0" until a hand is tapped.
            vm.HHCurentHandNo = "0";
            BindingContext = vm;
            InitializeComponent();
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            try
            {
                // The hand number, blinds and tournament id labels are hidden each time the page
                // appears.
                lblHandNumber.IsVisible = false;
                lblHandBlinds.IsVisible = false;
                lblTourId.IsVisible = false;
                LoadHandHistory();
                // With at least one hand, the page opens on the detail panel with the history
                // button showing; with none, the layout's own visibility stays.
                if (objHandHistoryList.Count > 0)
                {
                    OnClickReturnImage.IsVisible = false;
                    HandHistoryListGrid.IsVisible = false;
                    LastHandDetails.IsVisible = true;
                    OnClickHandHistoryImage.IsVisible = true;
                }
            }
            catch (Exception e)
            {
                ModCommon.TraceLog(string.Format("Hand History OnAppearing() {0} {1}", e.Message, e.StackTrace));
            }
        }
        public void ShowLoder(bool IsShow)
        {
            try
            {
                if (IsShow)
                {
                    PageLoader.IsVisible = true;
                }
                else
                {
                    PageLoader.IsVisible = false;
                }
            }
            catch (Exception ex) { ModCommon.TraceLog("Error Hand History-ShowLoder " + ex.Message.ToString()); }
        }

        private void OnClickHandHistory(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {
                // Shows the list and swaps the history button for the return button; OnClickReturn
                // reverses exactly these four settings.
                LastHandDetails.IsVisible = false;
                HandHistoryListGrid.IsVisible = true;
                OnClickHandHistoryImage.IsVisible = false;
                OnClickReturnImage.IsVisible = true;
            }
            catch (Exception e)
            {
                ModCommon.TraceLog(string.Format("Hand History OnClickHandHistory() {0} {1}", e.Message, e.StackTrace));
            }
        }

        private void OnClickReturn(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {
                LastHandDetails.IsVisible = true;
                OnClickHandHistoryImage.IsVisible = true;
                HandHistoryListGrid.IsVisible = false;
                OnClickReturnImage.IsVisible = false;
            }
            catch (Exception e)
            {
                ModCommon.TraceLog(string.Format("Hand History OnClickReturn() {0} {1}", e.Message, e.StackTrace));
            }
        }

        private void OnBtnClosePopup(object sender, EventArgs args)
        {
            try
            {
                // Pops only when the popup stack holds a page, so a close tap with nothing on the
                // stack does nothing; the pop is not awaited.
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    PopupNavigation.Instance.PopAsync(true);
                }
            }
            catch (Exception e)
            {
                ModCommon.TraceLog(string.Format("Hand History OnBtnClosePopup() {0} {1}", e.Message, e.StackTrace));
            }
        }

        private void HandHistoryListview_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                // The item is read dynamically, so any row type with a HandNumber convertible to
                // int works; a HandNumber of "1042" becomes 1042. A row without that property
                // throws, and the error is only logged.
                dynamic hand = e.Item;
                int handNumber = Convert.ToInt32(hand.HandNumber);
                OnHandTap(handNumber);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog(string.Format("Hand History HandHistoryListview_ItemTapped() {0} {1}", ex.Message, ex.StackTrace));
            }
        }

        public async void OnHandTap(int CurrentHandNo)
        {
            try
            {
                // The loader is hidden again on both the success path and the exception path.
                ShowLoder(true);
                if (IsTourney == false)
                {
                    // Both fetch helpers log their own failures and return an empty
                    // HandHistoryDetails instead of throwing.
                    HandData = await GetHandData(CurrentHandNo);
                }
                else
                {
                    HandData = await GetTourneyHandData(CurrentHandNo);
                }

                if (HandData.ObjGamestatus != null)
                {
                    LastHandDetailsListView.ItemsSource = HandData.ObjGamestatus.ToList();
                    if (HandData.ObjGamestatus.Count > 0)
                    {
                        // The start time is the TransDate of the first action whose ActionValues
                        // is empty. With rows A (ActionValues "") and B ("50"), the start date is
                        // A's TransDate.
                        List<string> HandDate = HandData.ObjGamestatus.Where(x => x.ActionValues == "").Select(x => x.TransDate).ToList();
                        vm.HHCurentHandNo = CurrentHandNo.ToString();
                        vm.HHCurentHandStartDate = HandDate[0].ToString();
                    }
                }
                // The detail panel is shown even when the hand came back with no actions.
                LastHandDetails.IsVisible = true;
                HandHistoryListGrid.IsVisible = false;
                OnClickHandHistoryImage.IsVisible = true;
                OnClickReturnImage.IsVisible = false;
                ShowLoder(false);
            }
            catch (Exception e)
            {
                ShowLoder(false);
                ModCommon.TraceLog(string.Format("Hand History OnHandTap() {0} {1}", e.Message, e.StackTrace));
            }
        }

        private async System.Threading.Tasks.Task<HandHistoryDetails> GetHandData(int HandNumber)
        {
            HandHistoryDetails ObjHandData = new HandHistoryDetails();
            try
            {
                // HandGameId must parse as an integer; an empty or non-numeric value throws here,
                // and the method returns the empty default.
                var handFilter = new HandHistoryFilter
                {
                    HandId = HandNumber,
                    GameId = Convert.ToInt32(HandGameId)
                };
                var JsonHandData = await WebServiceCall.GetDataFromAPI("GetHandDetailsData", handFilter);
                ObjHandData = JsonConvert.DeserializeObject<HandHistoryDetails>(JsonHandData);
            }
            catch (Exception ex) { ModCommon.TraceLog("Error HandHistory-GetHandData " + ex.Message.ToString()); }
            return ObjHandData;
        }

        private async System.Threading.Tasks.Task<HandHistoryDetails> GetTourneyHandData(int HandNumber)
        {
            HandHistoryDetails ObjHandData = new HandHistoryDetails();
            try
            {
                // Same as GetHandData, but it adds TourneyId, which must also parse as an integer,
                // and calls a different API method name.
                var handFilter = new HandHistoryFilter
                {
                    HandId = HandNumber,
                    GameId = Convert.ToInt32(HandGameId),
                    TournamentId = Convert.ToInt32(TourneyId)
                };
                var JsonHandData = await WebServiceCall.GetDataFromAPI("GetTourneyHandDetailsData", handFilter);
                ObjHandData = JsonConvert.DeserializeObject<HandHistoryDetails>(JsonHandData);
            }
            catch (Exception ex) { ModCommon.TraceLog("Error HandHistory-GetTourneyHandData " + ex.Message.ToString()); }
            return ObjHandData;
        }

        protected override void OnDisappearing()
        {
            try
            {
                // Resets IsPageOpen and drops both list sources; PopupClose fires after this
                // cleanup, and only if a handler is attached.
                base.OnDisappearing();
                IsPageOpen = false;
                LastHandDetailsListView.ItemsSource = null;
                HandHistoryListview.ItemsSource = null;
                PopupClose?.Invoke();
            }
            catch (Exception e)
            {
                ModCommon.TraceLog(string.Format("Hand History OnDisappearing() {0} {1}", e.Message, e.StackTrace));
            }
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning false marks the back press as not handled by this page.
            return false;
        }

        ~PlayerHandHistory()
        {
            // Passes false so the finalizer path leaves the handle alone.
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Repeated calls return at once; the handle is released only on the Dispose(true)
            // path.
            if (disposed) return;
            if (disposing)
            {
                handle.Dispose();
            }

            disposed = true;
        }
    }

}
