/*
 * Shows the shared running-tournament list in a popup, lets the user tick entries by tapping, and
 * joins the ticked ones. A tap toggles IsTourneyChecked and the checkbox image on the list item
 * itself, so the selection lives inside ModCommon.RunningTourneyList. Joining reads that flag back
 * from the list, checks the open-table limit, closes the popup, sends a loading message and
 * requests data for each selected tournament. When the page disappears the shared list is cleared,
 * so it has to be filled again before the popup is next shown.
 */
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using RalriBex.UtilityClasses;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using RalriBex.ViewModels.CommanPages;
using Rg.Plugins.Popup.Pages;
using RalriBex.Models;

namespace RalriBex.Views.GlobalTournaments
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AutoPopupTournament : PopupPage
    {
        public bool IsPageOpen;
        /// <summary>
        /// Used only by the join handler, which requests running-tourney data through it once per
        /// selected tournament.
        /// </summary>
        CommonPagesViewModel vm = new CommonPagesViewModel();

        public AutoPopupTournament()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                // Rebinding on every appearance makes the list show whatever
                // ModCommon.RunningTourneyList holds at that moment.
                BindRunningTourneyList();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error AutoPopupTournament-OnAppearing " + ex.Message.ToString());
            }
        }

        public void BindRunningTourneyList()
        {
            try
            {
                ActiveTourneyList.ItemsSource = ModCommon.RunningTourneyList;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error AutoPopupTournament-BindRunningTourneyList " + ex.Message.ToString());
            }
        }

      async void Handle_ItemTapped(object sender, Xamarin.Forms.ItemTappedEventArgs e)
        {
            try
            {
                if (e.Item != null)
                {
                    // Properties are resolved at runtime, so an item without IsTourneyChecked or
                    // TournamentCheckBoxImage throws, and the catch below logs it.
                    dynamic model = e.Item;
                    if (model.IsTourneyChecked)
                    {
                        model.IsTourneyChecked = false;
                        model.TournamentCheckBoxImage = "Tourney_TickOff";
                    }
                    else
                    {
                        model.IsTourneyChecked = true;
                        model.TournamentCheckBoxImage = "Tourney_TickOn";
                    }
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error AutoPopupTournament-Handle_ItemTapped " + ex.Message.ToString());
            }

        }

        void OnBtnClosePopup(object sender, EventArgs args)
        {
            ClosePopup();
        }

        void OnBtnCancelClick(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            ClosePopup();
        }

        async void OnBtnJoinClick(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {
                // Reads the selection from the shared list rather than from the ListView, because
                // the tap handler writes the flag directly onto these items.
                List<string> SelTourneysID = ModCommon.RunningTourneyList.Where(m => m.IsTourneyChecked).Select(m => m.TournamentId).ToList();
                if (SelTourneysID.Count > 0)
                {
                    // A failed limit check leaves the popup open and the ticks in place, so the
                    // user can untick some entries and try again.
                    if (CanOpenTables(SelTourneysID.Count))
                    {
                        // The popup is removed first, then App is told to add the loading page,
                        // then one data request is made per selected tournament.
                        ClosePopup();
                        MessagingCenter.Send((App)Application.Current, "AddGameLoadingPage");
                        for(int i=0; i < SelTourneysID.Count; i++)
                         vm.GetRunningTourneyData(SelTourneysID[i].ToString());

                        // Pops a modal page only if this page's navigation has one on its modal
                        // stack.
                        if (Navigation.ModalStack.Count > 0)
                            await Navigation.PopModalAsync();
                    }
                    else
                        CustomToast.LongMessage("You can play " + ModCommon.MaxTableOpenCount + " tables at a time!!!");
                }
                else
                    CustomToast.ShortMessage("Please select tournament to join!");
            }
            catch (System.Exception ex)
            {
                ModCommon.TraceLog("Error OnBtnJoinClick " + ex.Message.ToString());
            }
        }

        public bool CanOpenTables(int tableCount)
        {
            try
            {
                // The total after joining may reach the limit but not pass it.
                if (ModCommon.ActiveGameList.Count + tableCount > ModCommon.MaxTableOpenCount)
                    return false;
                else
                    return true;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog(string.Format("GameTable - SetTableLimit {0} {1}", ex.Message, ex.StackTrace));
            }
            // Reached only after an exception, which means the join is allowed when the count
            // cannot be checked.
            return true;
        }

        public void ClosePopup()
        {
            try
            {
                // The Contains check lets Close, Cancel and Join all call this without trying to
                // remove a page that is not on the popup stack.
                if (PopupNavigation.Instance.PopupStack.Contains(this))
                    PopupNavigation.Instance.RemovePageAsync(this, true);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error AutoPopupTournament ClosePopup " + ex.Message.ToString() + ex.StackTrace);
            }

        }

        protected override void OnDisappearing()
        {
            try
            {
                base.OnDisappearing();
                IsPageOpen = false;
                // Clearing the list also empties the bound ItemsSource and discards every tick.
                ModCommon.RunningTourneyList.Clear();
            }
            catch (Exception)
            {

            }
        }
    }
}
