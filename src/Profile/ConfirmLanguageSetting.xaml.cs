/*
 * Confirmation popup shown for a language change; the Yes handler logs the user out, unsubscribes
 * messages, closes the socket connection and then asks the platform to close the app. Cancel and
 * close handlers only pop the top popup. ImgYes is disabled while the Yes handler is running.
 */
using System;
using TouchEffect;
using TouchEffect.EventArgs;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalriBex.Views.Profile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConfirmLanguageSetting : Rg.Plugins.Popup.Pages.PopupPage
    {
        public ConfirmLanguageSetting()
        {
            // The binding context is set before InitializeComponent, so XAML bindings resolve
            // against this page's own members.
            BindingContext = this;
            InitializeComponent();
        }
        private async void Handle_TouchCompleted(VisualElement sender, TouchCompletedEventArgs args)
        {
            try
            {
                DisableButton(true);
                // This catch only logs, so the app still closes even if logout fails. If
                // SendLogout throws, the unsubscribe and socket close are skipped.
                try
                {
                    await App.objMainUserViewModel.SendLogout();
                    UtilityClasses.ModCommon.UnsubscribeMessage();
                    App.objMainUserViewModel.CloseSocketConnection();
                }
                catch (Exception ex)
                {
                    UtilityClasses.ModCommon.TraceLog(string.Format("ERROR ConfirmLanguageSetting OnBtnYes MESSAGE : {0} ,STACK TRACE : {1}", ex.Message, ex.StackTrace));
                }
                // Closing is queued on the main thread. If no ICloseApplication is registered,
                // nothing happens and the popup stays open.
                Device.BeginInvokeOnMainThread(() =>
                {
                    var closeApplication = DependencyService.Get<Models.ICloseApplication>();
                    if (closeApplication != null)
                    {
                        closeApplication.closeApplication();
                    }
                });
                DisableButton(false);
            }
            catch (Exception)
            {

            }
        }
        private void CancelHandle_TouchCompleted(VisualElement sender, TouchCompletedEventArgs args)
        {
            // The popup stack is checked before popping. PopAsync is not awaited.
            if (Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Count > 0)
            {
                Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();
            }
        }
        void OnBtnClosePopup(object sender, EventArgs args)
        {
            if (Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Count > 0)
            {
                Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();
            }
        }
        public void DisableButton(bool IsDisable)
        {
            if (IsDisable)
                ImgYes.IsEnabled = false;
            else
                ImgYes.IsEnabled = true;

        }

        protected override bool OnBackButtonPressed()
        {
            return false;
        }
    }
}
