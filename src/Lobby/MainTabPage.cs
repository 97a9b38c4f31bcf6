using System;
using RalriBex.UtilityClasses;
using RalriBex.ViewModels.CommanPages;
using RalriBex.ViewModels.Lobby;
using RalriBex.Views.CommanPages;
using RalriBex.Views.Home;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace RalriBex.Views.Lobby
{
    /// <summary>
    /// The app's main page after login: home, cash-game lobby, tournament lobby and active tables,
    /// and the app messages the lobby pages send.
    /// </summary>
    public class MainTabPage : TabbedPage
    {
        public MainTabPage()
        {
            var app = (App)Application.Current;
            // A new main page (at start, after a logout) takes over the app-level messages of the one before.
            ModCommon.UnsubscribeMessage();
            // Its lobby pages start on all games and all tables, and so do the lists.
            LobbyFilters.GameType = LobbyFilters.TourneyGameType = "AT";
            LobbyFilters.SetGameType();
            LobbyFilters.b_HideFullTbl = LobbyFilters.b_HideEmptyTbl = false;
            LobbyFilters.ResetFilters();
            LobbyFilters.ResetTourneyFilters();
            Children.Add(new HomeLobby { Title = "Home" });
            Children.Add(new NewGameLobby { Title = "Cash Games" });
            Children.Add(new NewTourneyLobby { Title = "Tournaments" });
            Children.Add(new ActiveTablePage { Title = "Active Tables" });
            MessagingCenter.Subscribe<App>(app, "AddGameLoadingPage", async sender => await ModCommon.ShowGamePageLoading());
            MessagingCenter.Subscribe<App>(app, "RemoveGameLoadingPage", async sender => await ModCommon.ClosePopupPage());
            MessagingCenter.Subscribe<App>(app, "SETCASHGAMEPAGE", sender => CurrentPage = Children[1]);
            MessagingCenter.Subscribe<App>(app, "SETTURNIESPAGE", sender => CurrentPage = Children[2]);
            // A table closed from the active list is left on the server; a table open here leaves through its game table.
            MessagingCenter.Subscribe<App, string>(app, "CloseTableFromActiveList", (sender, TableID) =>
            {
                if (!ModCommon.ActiveGameList.ContainsKey(TableID))
                    App.objMainUserViewModel.objAsyncSocketClient.SendCommand.Execute("EXITTABLE\t" + TableID + "\n");
            });
            GameTables.GameTable.SubscribeMessages();
            // The server's report of the player's started tournaments opens AutoPopupTournament.
            App.objMainUserViewModel.ServerMessage -= CommonPagesViewModel.OnServerMessage;
            App.objMainUserViewModel.ServerMessage += CommonPagesViewModel.OnServerMessage;
        }

        protected override bool OnBackButtonPressed()
        {
            PopupNavigation.Instance.PushAsync(new CloseApplicationPopup { IsPageOpen = true });
            return true;
        }
    }
}
