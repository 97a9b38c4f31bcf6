using System;
using RalriBex.UtilityClasses;
using RalriBex.Views.CommanPages;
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
            MessagingCenter.Subscribe<App>(app, "AddGameLoadingPage", async sender => await ModCommon.ShowGamePageLoading());
            MessagingCenter.Subscribe<App>(app, "RemoveGameLoadingPage", async sender => await ModCommon.ClosePopupPage());
            GameTables.GameTable.SubscribeMessages();
        }

        protected override bool OnBackButtonPressed()
        {
            PopupNavigation.Instance.PushAsync(new CloseApplicationPopup { IsPageOpen = true });
            return true;
        }
    }
}
