using System;
using RalriBex.UtilityClasses;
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
        readonly NewGameLobby cashLobby = new NewGameLobby { Title = "Cash Games" };
        readonly NewTourneyLobby tourneyLobby = new NewTourneyLobby { Title = "Tournaments" };

        public MainTabPage()
        {
            Children.Add(new HomeLobby { Title = "Home" });
            Children.Add(cashLobby);
            Children.Add(tourneyLobby);
            Children.Add(new ActiveTablePage { Title = "Active" });

            var app = (App)Application.Current;
            MessagingCenter.Subscribe<App>(app, "SETCASHGAMEPAGE", sender => CurrentPage = cashLobby);
            MessagingCenter.Subscribe<App>(app, "SETTURNIESPAGE", sender => CurrentPage = tourneyLobby);
            MessagingCenter.Subscribe<App>(app, "AddGameLoadingPage", async sender => await ModCommon.ShowGamePageLoading());
            MessagingCenter.Subscribe<App>(app, "RemoveGameLoadingPage", async sender => await ModCommon.ClosePopupPage());
        }

        protected override bool OnBackButtonPressed()
        {
            PopupNavigation.Instance.PushAsync(new CloseApplicationPopup { IsPageOpen = true });
            return true;
        }
    }
}
