/*
 * Popup page that filters a player's past hands by date range, game type and won/lost/all, runs
 * the search through its view model and lists the results. Tapping a listed hand opens a hand
 * history popup for it. The view model is the page's binding context and holds every filter value
 * until the search reads them. The calendar and the game type list share the page, and opening one
 * hides the other. A flag set when the calendar opens decides whether the clicked date becomes the
 * start or the end date.
 */
using Plugin.Multilingual;
using RalriBex.Models;
using RalriBex.UtilityClasses;
using RalriBex.ViewModels.GameTables;
using Rg.Plugins.Popup.Services;

using System;
using System.Collections.ObjectModel;
using System.Linq;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XamForms.Controls;

namespace RalriBex.Views.CocossharpGameTable.POPUPPAGES
{
    public partial class SelectHandForVisualizer : Rg.Plugins.Popup.Pages.PopupPage
    {
        /// <summary>
        /// The filter handlers write into this view model, and SearchVisualizerHands reads the same
        /// instance.
        /// </summary>
        private GameTablePopupViewModel vm = new GameTablePopupViewModel();
        // Which date the open calendar sets: the start date, else the end date.
        private bool IsStartDateCalendar;

        public SelectHandForVisualizer()
        {
            // Set before InitializeComponent, so bindings built from the XAML attach to the view
            // model straight away.
            BindingContext = vm;
            InitializeComponent();

            // The layout is mirrored only when the current culture's native name contains the
            // Arabic language name.
            if (CrossMultilingual.Current.CurrentCultureInfo.NativeName.Contains("العربية"))
            {
                this.FlowDirection = FlowDirection.RightToLeft;
            }
            else
            {
                this.FlowDirection = FlowDirection.LeftToRight;
            }
        }
        void Cell_OnAppearing(object sender, EventArgs e)
        {
            var viewCell = (ViewCell)sender;
            // RowHeight applies to the whole list, so every row takes the height of the cell that
            // appeared last; the int cast truncates, so 72.6 becomes 72.
            HandDetailList.RowHeight = (int)viewCell.View.Height;
        }

        /// <summary>Opens the tapped hand's streets, actions and cards.</summary>
        private async void Handle_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                // Tapped items of any other type are ignored.
                var hand = e.Item as VisualizerHandDetails;
                if (hand == null)
                    return;
                // The history popup gets a single item carrying the hand number and winner name,
                // and the game id as text.
                var handHistory = new PlayerHandHistory
                {
                    objHandHistoryList = new ObservableCollection<object> { new HandHistoryItem { HandNumber = hand.HandID, PlayerName = hand.WinnerName } },
                    HandGameId = hand.GameID.ToString(),
                    IsPageOpen = true
                };
                await PopupNavigation.Instance.PushAsync(handHistory);
            }
            catch (Exception ex)
            {
                // Errors are only logged, so a failed tap leaves the page unchanged.
                ModCommon.TraceLog("Error Visualizer-Handle_ItemTapped " + ex.Message);
            }
        }

        private void OnBtnClosePopup(object sender, EventArgs args)
        {
            try
            {
                // Pops only when a popup is on the stack; with an empty stack the button does
                // nothing.
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                    PopupNavigation.Instance.PopAsync();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Visualizer-OnBtnClosePopup " + ex.Message);
            }
        }

        private void OnShowCalendar(object sender, EventArgs args)
        {
            ShowCalendar(true);
        }

        private void OnShowCalendarForEndDate(object sender, EventArgs args)
        {
            ShowCalendar(false);
        }

        private void ShowCalendar(bool isStartDate)
        {
            // The flag stays set until a date is clicked, and CalendarCtrl_DateClicked uses it to
            // choose the target field.
            IsStartDateCalendar = isStartDate;
            ObjGameTypeList.IsVisible = false;
            CalendarCtrl.IsVisible = true;
        }

        private void CalendarCtrl_DateClicked(object sender, DateTimeEventArgs e)
        {
            // Gives zero-padded year-month-day text, with a four-digit year.
            string date = e.DateTime.ToString("yyyy-MM-dd");
            if (IsStartDateCalendar)
                vm.V_StartDate = date;
            else
                vm.V_EndDate = date;
            CalendarCtrl.IsVisible = false;
        }

        private void OnShowGameTypeList(object sender, EventArgs args)
        {
            CalendarCtrl.IsVisible = false;
            // A second tap on the button hides the list again.
            ObjGameTypeList.IsVisible = !ObjGameTypeList.IsVisible;
        }

        private void ObjGameTypeList_OnSelectGameType(string gameName, int gameId)
        {
            vm.SelectedGameName = gameName;
            vm.SelectedGameId = gameId;
            ObjGameTypeList.IsVisible = false;
        }

        private void OnWonHandsTap(object sender, EventArgs args)
        {
            // These three handlers only pass the keywords "WON", "LOST" and "ALL" on;
            // SetHandFilterType gives them their meaning.
            vm.SetHandFilterType("WON");
        }

        private void OnLostHandsTap(object sender, EventArgs args)
        {
            vm.SetHandFilterType("LOST");
        }

        private void OnAllHandsTap(object sender, EventArgs args)
        {
            vm.SetHandFilterType("ALL");
        }

        private async void OnSearch_TouchCompleted(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {
                CalendarCtrl.IsVisible = false;
                ObjGameTypeList.IsVisible = false;
                var hands = await vm.SearchVisualizerHands();
                // The results replace the list; an empty result still clears the rows and shows a
                // toast.
                HandDetailList.ItemsSource = hands;
                if (hands.Count == 0)
                    CustomToast.ShortMessage("No hands found");
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Visualizer-OnSearch_TouchCompleted " + ex.Message);
            }
        }

        /// <summary>The row of HandDetailList: a HandDetailCell that sets the rows' height as it appears.</summary>
        private sealed class HandDetailTemplate
        {
            /// <summary>
            /// Must be set before LoadDataTemplate runs, because each new cell's Appearing event is
            /// hooked to this page.
            /// </summary>
            internal SelectHandForVisualizer root;

            internal object LoadDataTemplate()
            {
                var cell = new HandDetailCell();
                cell.Appearing += root.Cell_OnAppearing;
                return cell;
            }
        }
    }
}
