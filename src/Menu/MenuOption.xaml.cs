/*
 * Offers logout from the side menu. The tap shows a confirmation popup and then raises
 * OnMenuClicked with false for the menu's owner.
 */
using System;
using RalriBex.UtilityClasses;
using RalriBex.Views.Profile;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalriBex.Views.Menu
{
    public delegate void GlobalMenunDelegate(bool IsClick);

    /// <summary>The side menu of real-money users: logout, which asks first (the top bar reaches the rest).</summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MenuOption : ContentView
    {
        public event GlobalMenunDelegate OnMenuClicked;

        public MenuOption()
        {
            InitializeComponent();
        }

        async void OnLogoutClick(object sender, EventArgs args)
        {
            try
            {
                await PopupNavigation.Instance.PushAsync(new SwitchAccountPopup("LOGOUT"), true);
                // Runs once PushAsync has completed, not when the user answers the popup. A
                // failure in either step is only traced.
                OnMenuClicked?.Invoke(false);
            }
            catch (Exception ex) { ModCommon.TraceLog("Error MenuOption OnLogoutClick " + ex.Message); }
        }
    }
}
