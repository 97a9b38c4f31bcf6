/*
 * Confirmation popup for exiting the app. The Yes handler disables its button, awaits a logout
 * through the shared App view model, unsubscribes messages and closes the socket, then asks a
 * platform service from DependencyService to close the application. The No and close handlers both
 * pop the topmost popup from the Rg.Plugins popup stack. When the page disappears it clears its
 * open flag and drops its content.
 */
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using RalriBex.UtilityClasses;
using RalriBex.LanguageHelpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using RalriBex.Models;


namespace RalriBex.Views.CommanPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CloseApplicationPopup : PopupPage
    {
        /// <summary>
        /// Reset to false in OnDisappearing; nothing in this class sets it to true.
        /// </summary>
        public bool IsPageOpen = false;

        public CloseApplicationPopup()
        {
            BindingContext = this;
            InitializeComponent();
        }

        async void OnBtnYes(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {
                // Disabling Yes while the logout is awaited keeps repeated taps from starting a
                // second logout.
                DisableButton(true);
                // Failures in logout, unsubscribe or socket closing are only logged, so the
                // application-close step below still runs.
                try
                {
                    await App.objMainUserViewModel.SendLogout();

                    ModCommon.UnsubscribeMessage();
                    App.objMainUserViewModel.CloseSocketConnection();
                }
                catch (Exception ex) { ModCommon.TraceLog("ERROR CloseApplicationPopup OnBtnYes MESSAGE : " + ex.Message + " ,STACK TRACE : " + ex.StackTrace); }

                // If no platform implementation is registered, the app stays open and the button
                // is simply re-enabled.
                ICloseApplication closeApplication = DependencyService.Get<ICloseApplication>();
                if (closeApplication != null)
                {
                    closeApplication.closeApplication();
                }
                DisableButton(false);

            }
            catch (Exception ex) { ModCommon.TraceLog("Error CloseApplicationPopup OnBtnYes " + ex.Message.ToString()); }
        }

        void OnBtnNo(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            ClosePopup();
        }

        private void OnBtnClosePopup(object sender, EventArgs args)
        {
            ClosePopup();
        }

        public void ClosePopup()
        {
            try
            {
                // Pops only when some popup is on the stack; PopAsync is not awaited, so this
                // returns without waiting for the pop.
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    PopupNavigation.Instance.PopAsync();
                }

            }
            catch (Exception ex) { ModCommon.TraceLog("Error CloseApplicationPopup ClosePopup " + ex.Message.ToString()); }
        }

        public void DisableButton(bool IsDisable)
        {
            try
            {
                if (IsDisable)
                {
                    ImgYes.IsEnabled = false;
                }
                else
                {
                    ImgYes.IsEnabled = true;
                }
            }
            catch (Exception Ex) { ModCommon.TraceLog("Error CloseApplicationPopup DisableButton " + Ex.Message.ToString()); }
        }

        protected override bool OnBackButtonPressed()
        {
            return false;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            IsPageOpen = false;

            // Clearing Content releases the popup's visual tree once it is off screen.
            Content = null;
        }
    }
}
