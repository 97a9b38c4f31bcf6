/*
 * Handles started-tournament notices from the server and opens the player's tournament table.
 * OnServerMessage adds the tournament to the running list and pushes the running-tournaments popup
 * unless one is already open. GetRunningTourneyData fetches the table off the UI thread, then on
 * the main thread hands it to the multi-table control, shows the game table if none is open, and
 * always sends the message that removes the loading page.
 */
using System;
using System.Threading.Tasks;
using Newtonsoft.Json;
using RalriBex.Models;
using RalriBex.UtilityClasses;
using RalriBex.ViewModels.Lobby;
using RalriBex.Views.GlobalTournaments;
using RalriBex.WebCall;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace RalriBex.ViewModels.CommanPages
{
    /// <summary>The app-wide popups: notifications and the player's tournaments that have started.</summary>
    public class CommonPagesViewModel
    {
        /// <summary>
        /// Shared across calls. A new popup is pushed only when none exists yet or the last one's
        /// IsPageOpen is false.
        /// </summary>
        static AutoPopupTournament objAutoPopupTournament;

        /// <summary>
        /// The server's "TOURNEYSTARTED\t{id}\t{name}\t{game-type icon}" line: the tournament joins
        /// ModCommon.RunningTourneyList and the running-tournaments popup shows, unless it already does.
        /// </summary>
        public static void OnServerMessage(string[] fields)
        {
            // Every other command is ignored. A TOURNEYSTARTED line with fewer than four fields
            // throws on indexing, and the catch below logs it.
            if (fields[0] != "TOURNEYSTARTED")
                return;
            try
            {
                // Added on every message, with no check for an id already in the list.
                ModCommon.RunningTourneyList.Add(new RunningTourneyItem { TournamentId = fields[1], TournamentName = fields[2], TournamentGameType = fields[3] });
                if (objAutoPopupTournament == null || !objAutoPopupTournament.IsPageOpen)
                {
                    objAutoPopupTournament = new AutoPopupTournament { IsPageOpen = true };
                    // PushAsync is not awaited, so this method returns before the popup is on
                    // screen.
                    PopupNavigation.Instance.PushAsync(objAutoPopupTournament);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CommonPagesViewModel-OnServerMessage " + ex.Message);
            }
        }

        /// <summary>Fetches this player's table in a running tournament and opens it the way the active-tables page does.</summary>
        public async Task GetRunningTourneyData(string tournamentId)
        {
            GameLobbyViewModel.ActiveTableTabModel table = null;
            try
            {
                string response = await WebServiceCall.GetDataFromAPI("GetRunningTourneyData", new { TourID = tournamentId, App.objMainUserViewModel.UserEmail });
                if (response != null)
                    table = JsonConvert.DeserializeObject<GameLobbyViewModel.ActiveTableTabModel>(response);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CommonPagesViewModel-GetRunningTourneyData " + ex.Message);
            }
            // The UI and MessagingCenter work is moved to the main thread, because the fetch may
            // finish on another thread.
            Device.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    if (table != null)
                    {
                        ModCommon.ImplemultiTable.NotifyMultiGameTableControl(table);
                        if (!ModCommon.IsGameTableOpen)
                            MessagingCenter.Send<App, bool>((App)Application.Current, "ShowTableGameTable", true);
                    }
                    // The loading page is removed whether or not a table came back, and the catch
                    // sends the same message so it is removed on failure too.
                    MessagingCenter.Send<App>((App)Application.Current, "RemoveGameLoadingPage");
                }
                catch (Exception ex)
                {
                    MessagingCenter.Send<App>((App)Application.Current, "RemoveGameLoadingPage");
                    ModCommon.TraceLog("Error CommonPagesViewModel-GetRunningTourneyData [INNER] " + ex.Message);
                }
            });
        }
    }
}
