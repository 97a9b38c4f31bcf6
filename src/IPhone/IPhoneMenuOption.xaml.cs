/*
 * Code-behind for a menu view with two tap handlers, both run on the main thread. The chip-reload
 * handler sends a play-money refill and then a credit query through the app's shared socket
 * client, and shows a toast. The logout handler opens a popup. Each handler then raises
 * OnMenuClicked with false.
 */
using System;
using RalriBex.UtilityClasses;
using RalriBex.Views.Menu;
using RalriBex.Views.Profile;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalriBex.Views.IPhone
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IPhoneMenuOption : ContentView
    {
        public event GlobalMenunDelegate OnMenuClicked;
        public IPhoneMenuOption()
        {
            InitializeComponent();
        }
        void OnReloadChipsClick(object sender, EventArgs args)
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    // The tab-separated refill command carries the user's email and skin ID and
                    // ends with a newline. It is sent before CREDITINFO.
                    App.objMainUserViewModel.objAsyncSocketClient.SendCommand.Execute(string.Format("REFILLPLAYMONEY\t" + App.objMainUserViewModel.UserEmail + "\t" + App.objMainUserViewModel.SkinID.ToString() + "\n"));
                    App.objMainUserViewModel.objAsyncSocketClient.SendCommand.Execute(string.Format("CREDITINFO\n"));
                    // The toast appears as soon as both commands are sent, without waiting for any
                    // reply.
                    CustomToast.ShortMessage("Chips reload successfully");
                    OnMenuClicked(false);
                });
            }
            catch (Exception ex) { ModCommon.TraceLog("Error IPhoneMenuOption OnDashboardClick" + ex.Message.ToString()); }
        }
        void OnLogoutClick(object sender, EventArgs args)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                   // OnMenuClicked is raised only after the push completes. If the push throws,
                   // the error is logged and the event is not raised.
                   await PopupNavigation.Instance.PushAsync(new SwitchAccountPopup("LOGOUT"), true);
                   OnMenuClicked(false);
                }
                catch (Exception ex) { ModCommon.TraceLog("Error IPhoneMenuOption OnLogoutClick " + ex.Message.ToString()); }
            });
        }
    }

}
