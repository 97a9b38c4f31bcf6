using System;
using RalriBex.UtilityClasses;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalriBex.Views.Profile
{
    /// <summary>
    /// Asks before logging out ("LOGOUT" from the menu, "SETTINGS" from the settings list); yes logs
    /// out and goes back to the login page, where another account can log in.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SwitchAccountPopup : Rg.Plugins.Popup.Pages.PopupPage
    {
        public bool IsPageOpen = false;

        public SwitchAccountPopup(string mode)
        {
            InitializeComponent();
        }

        async void OnBtnYes(object sender, EventArgs args)
        {
            try
            {
                await App.objMainUserViewModel.SendLogout();
                App.objMainUserViewModel.CloseSocketConnection();
                await PopupNavigation.Instance.PopAllAsync();
                Application.Current.MainPage = new LOGIN.LoginPage(new Lobby.MainTabPage());
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error SwitchAccountPopup OnBtnYes " + ex.Message);
            }
        }

        async void OnBtnNo(object sender, EventArgs args)
        {
            try
            {
                await PopupNavigation.Instance.RemovePageAsync(this);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error SwitchAccountPopup OnBtnNo " + ex.Message);
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            IsPageOpen = false;
        }
    }
}
