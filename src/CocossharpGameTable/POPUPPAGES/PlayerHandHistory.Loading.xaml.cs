/*
 * Fills the hand-history popup from objHandHistoryList. With entries, it shows the hand labels,
 * copies blinds and tourney id into the view model, binds the list and opens the first hand; when
 * the list is empty, it hides the detail and list areas and shows the no-hands label.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using RalriBex.UtilityClasses;
using RalriBex.Views.ActionButton;
using Microsoft.CSharp.RuntimeBinder;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Services;
namespace RalriBex.Views.CocossharpGameTable.POPUPPAGES
{
    public partial class PlayerHandHistory
    {
        private async Task LoadHandHistory()
        {
            try
            {
                if (objHandHistoryList.Count > 0)
                {
                    lblNoHandsPlayed.IsVisible = false;
                    lblHandNumber.IsVisible = true;
                    lblHandBlinds.IsVisible = true;
                    // The tourney id label is only switched on here and is otherwise left
                    // unchanged.
                    if (IsTourney)
                        lblTourId.IsVisible = true;

                    this.vm.HHCurentHandBlinds = Blinds;
                    this.vm.HHTourId = TourneyId;

                    HandHistoryListview.ItemsSource = objHandHistoryList;
                    // HandNumber is resolved at runtime through dynamic, so an entry without it
                    // throws, and the catch below handles that.
                    int HandNumberVal = Convert.ToInt32(((dynamic)objHandHistoryList[0]).HandNumber);
                    OnHandTap(HandNumberVal);
                }
                else
                {
                    LastHandDetails.IsVisible = false;
                    HandHistoryListGrid.IsVisible = false;
                    lblNoHandsPlayed.IsVisible = true;
                }
            }
            catch (Exception ex)
            {
                // The exception is logged and not rethrown, so the awaiting caller always
                // completes normally.
                ModCommon.TraceLog(string.Format("Hand History LoadHandHistory() {0} {1}", ex.Message, ex.StackTrace));
            }
        }
    }
}
