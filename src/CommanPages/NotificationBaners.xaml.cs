/*
 * Shows app notifications in a popup web view. It first loads a blank dark HTML page, then after
 * about one second points the web view at the server's notification page under ModCommon.BaseURL.
 * The close button pops the top popup, and when the page disappears it raises PopupClose for any
 * subscriber.
 */
using System;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using RalriBex.UtilityClasses;
using RalriBex.ViewModels.CommanPages;
using Rg.Plugins.Popup.Services;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using RalriBex.LanguageHelpers;
using TouchEffect.EventArgs;

namespace RalriBex.Views.CommanPages
{
    /// <summary>
    /// Parameterless signature for the PopupClose event.
    /// </summary>
    public delegate void PopupCloseEvent();

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NotificationBaners : PopupPage
    {
        CommonPagesViewModel vm = new CommonPagesViewModel();

        public event PopupCloseEvent PopupClose;

        public NotificationBaners()
        {
            // Set before InitializeComponent, so XAML bindings resolve against the view model as
            // they are created.
            BindingContext = vm;
            InitializeComponent();
            GetNotificationList();
        }

        /// <summary>
        /// Async void: the constructor cannot await it, and errors are swallowed below.
        /// </summary>
        public async void GetNotificationList()
        {
            try
            {
                UrlWebViewSource _liveSource = new UrlWebViewSource();
                _liveSource.Url = ModCommon.BaseURL + "/app/AppNotification.asp";
                HtmlWebViewSource html = new HtmlWebViewSource();
                html.Html = "<html><body bgcolor=\"#232122\"></body></html>";
                WV_AppNotifications.Source = html;
                // The dark placeholder stays visible for this delay before the live page replaces
                // it.
                await Task.Delay(1000);
                WV_AppNotifications.Source = _liveSource;
            }
            catch (Exception)
            {

            }
        }

        void OnOK(VisualElement sender, TouchCompletedEventArgs args)
        {
        }

        private void OnBtnClosePopup(object sender, EventArgs args)
        {
            try
            {
                // Avoids popping an empty stack; PopAsync removes the topmost popup and is not
                // awaited.
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    PopupNavigation.Instance.PopAsync();
                }
            }
            catch (Exception)
            {

            }

        }

        protected override bool OnBackButtonPressed()
        {
            return false;
        }

        protected override void OnDisappearing()
        {
            try
            {
                base.OnDisappearing();
                // Fires on every disappearance; exceptions are logged rather than rethrown.
                PopupClose?.Invoke();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error NotificationBaners OnDisappearing " + ex.Message);
            }
        }
    }
}
