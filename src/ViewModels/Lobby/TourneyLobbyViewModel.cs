/*
 * Loads and holds the tournament lobby list. GetTourneyList fetches tournaments for the user's
 * skin and runs them through LobbyFilters.Filter for the tournament tab and the SNG/MTT choices.
 * It then replaces Items, which raises PropertyChanged. RefreshCommand awaits that load before
 * clearing IsRefreshing, so the pull-to-refresh spinner stays until the new list is in.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using Newtonsoft.Json;
using RalriBex.Models;
using RalriBex.UtilityClasses;
using RalriBex.WebCall;
using Xamarin.Forms;

namespace RalriBex.ViewModels.Lobby
{
    /// <summary>The tournament lobby's view model: the tournaments from the server, filtered by LobbyFilters.</summary>
    public class TourneyLobbyViewModel : INotifyPropertyChanged
    {
        bool isBusy, isRefreshing, isVisibleGestureAnimation;
        List<TourneyListItem> items = new List<TourneyListItem>();

        public event PropertyChangedEventHandler PropertyChanged;

        public TourneyLobbyViewModel()
        {
            RefreshCommand = new Command(async () =>
            {
                await GetTourneyList();
                IsRefreshing = false;
            });
        }

        public List<TourneyListItem> Items { get => items; set => Set(ref items, value); }
        public bool IsBusy { get => isBusy; set => Set(ref isBusy, value); }
        public bool IsRefreshing { get => isRefreshing; set => Set(ref isRefreshing, value); }
        public bool IsVisibleGestureAnimation { get => isVisibleGestureAnimation; set => Set(ref isVisibleGestureAnimation, value); }
        public ICommand RefreshCommand { get; }

        /// <summary>Loads the tournaments into Items; an empty list when the server does not answer.</summary>
        public async Task GetTourneyList()
        {
            try
            {
                string response = await WebServiceCall.GetDataFromAPI("GetTourneyList", new { App.objMainUserViewModel.SkinID });
                var tables = response == null ? null : JsonConvert.DeserializeObject<MTTTables>(response);
                // A missing reply, or a reply without Tournaments, becomes an empty filtered list,
                // so Items is never set to null here.
                Items = LobbyFilters.Filter(tables?.Tournaments ?? new List<TourneyListItem>());
            }
            catch (Exception ex)
            {
                // On error the list is cleared, not kept, so the lobby shows no stale tournaments.
                Items = new List<TourneyListItem>();
                ModCommon.TraceLog("Error TourneyLobbyViewModel-GetTourneyList " + ex.Message);
            }
        }

        void Set<T>(ref T field, T value, [CallerMemberName] string name = null)
        {
            field = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
