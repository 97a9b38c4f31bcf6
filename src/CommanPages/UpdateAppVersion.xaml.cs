/*
 * Shows a popup that either announces a required update or a maintenance stop, depending on the
 * string given to the constructor. On Android the update button opens the APK link, then runs
 * logout, message unsubscription, an app-close request and a socket close. On iOS it only opens
 * the store link. The maintenance button runs the same logout and close sequence without opening a
 * link. Download progress and completion handlers drive the progress bar, the percentage label and
 * the update image's enabled state.
 */
using DLToolkit.Forms.Controls;
using RalriBex.Models;
using RalriBex.UtilityClasses;
using Rg.Plugins.Popup.Services;
using TouchEffect.EventArgs;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalriBex.Views.CommanPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UpdateAppVersion : Rg.Plugins.Popup.Pages.PopupPage
    {
        /// <summary>
        /// Fetched only when not running on iOS, so it stays null on iOS.
        /// </summary>
        IDownloader downloader;
        bool IsDownloadComplete;
        int Percentage;
        string FromCall = "";

        /// <summary>
        /// "UPDATE" and "MAINTANANCE" pick the layout; any other value leaves the message and
        /// images as the XAML defines them.
        /// </summary>
        public UpdateAppVersion(string CallFrom)
        {
            if (Device.RuntimePlatform != Device.iOS)
            {
                downloader = DependencyService.Get<IDownloader>();
                FromCall = CallFrom;                
            }
            InitializeComponent();
            if (CallFrom == "UPDATE")
            {
                if (Device.RuntimePlatform != Device.iOS)
                {
                    lblMessage.Text = "RalriBex has a new version,Please update it!";
                    ImgUpdate.IsVisible = true;
                    DownloadProgressBar.IsVisible = true;
                    lblPercentage.IsVisible = true;
                }
                else
                {
                    // On iOS the update message and image appear only when ModCommon.IsIOSApproved
                    // is true; otherwise the UPDATE case changes nothing.
                    if (ModCommon.IsIOSApproved)
                    {
                        lblMessage.Text = "RalriBex has a new version,Please update it!";
                        ImgUpdate.IsVisible = true;
                    }
                }
            }
            else if (CallFrom == "MAINTANANCE")
            {
                lblMessage.Text = "RalriBex is under maintanance!";
                ImgMaintanance.IsVisible = true;
            }
        }

        void OnBtnUpdatePopup(VisualElement sender, TouchCompletedEventArgs args)
        {
            try
            {
                ShowActivityIndicator(true);
                // Disabled to block repeated taps. ShowActivityIndicator(false) re-enables it,
                // which happens at once on iOS but on Android only through OnFileDownloaded.
                ImgUpdate.IsEnabled = false;
                if (Device.RuntimePlatform == Device.Android)
                {
                    // The download address is the UpdateURL base with "/RalriBex.apk" appended.
                    var uri = new System.Uri(ModCommon.UpdateURL + "/" + "RalriBex.apk");
                    openURL(uri.ToString());   
                    try
                    {
                        // SendLogout writes the line before it returns, so the logout is sent
                        // before the socket is closed below.
                        App.objMainUserViewModel.SendLogout();
                        ModCommon.UnsubscribeMessage();
                    }
                    catch (System.Exception ex)
                    {
                        ModCommon.TraceLog($"ERROR UpdateAppVersion OnBtnYes MESSAGE : {ex.Message} ,STACK TRACE : {ex.StackTrace}");
                    }                                       
                    // Closing is posted to the main thread, and CloseSocketConnection below is
                    // called without waiting for it.
                    Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
                    {
                        var CloseApp = DependencyService.Get<ICloseApplication>();
                        // If no ICloseApplication implementation is registered, the app stays
                        // open, but the socket is still closed.
                        if (CloseApp != null)
                        {
                            CloseApp.closeApplication();
                        }
                    });
                    App.objMainUserViewModel.CloseSocketConnection();
                }
                else if (Device.RuntimePlatform == Device.iOS)
                {
                    var uri = new System.Uri(ModCommon.IOSDownloadLink);
                    openURL(uri.ToString());
                    ShowActivityIndicator(false);
                }
            }
            catch (System.Exception ex)
            {
                ModCommon.TraceLog("Error AppUpdate_OnBtnUpdatePopup" + ex.Message.ToString());
            }
        }

        async void OnBtnMaintanance(VisualElement sender, TouchCompletedEventArgs args)
        {
            try
            {
                try
                {
                    // Awaited here, so unsubscribing starts only after the logout call has
                    // finished.
                    await App.objMainUserViewModel.SendLogout();
                    ModCommon.UnsubscribeMessage();
                }
                catch (System.Exception ex)
                {
                    // A failure in logout or unsubscribe is only logged, and the close sequence
                    // still runs.
                    ModCommon.TraceLog($"ERROR UpdateAppVersion OnBtnYes MESSAGE : {ex.Message} ,STACK TRACE : {ex.StackTrace}");
                }
                
                Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
                {
                    var CloseApp = DependencyService.Get<ICloseApplication>();
                    if (CloseApp != null)
                    {
                        CloseApp.closeApplication();
                    }
                });
                App.objMainUserViewModel.CloseSocketConnection();
            }
            catch (System.Exception ex)
            {
                ModCommon.TraceLog("Error AppUpdate_OnBtnUpdatePopup" + ex.Message.ToString());
            }
        }

        void OnBtnCanclePopup(VisualElement sender, TouchCompletedEventArgs args)
        {
            try
            {
                // Pops only when the stack is non-empty, so a tap with nothing on the stack does
                // nothing. PopAsync is not awaited.
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    PopupNavigation.Instance.PopAsync();
                }
            }
            catch (System.Exception ex)
            {
                ModCommon.TraceLog("Error AppUpdate_OnBtnCanclePopup" + ex.Message.ToString());
            }
        }

        void openURL(string url)
        {
            try
            {
                // Any exception from opening the URI is caught here, so the user stays on the
                // popup when the link cannot be opened.
                Device.OpenUri(new System.Uri(url));
            }
            catch (System.Exception ex)
            {

            }
        }

        /// <summary>
        /// Returning true consumes the hardware back button, so the popup closes only through its
        /// own buttons.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }

        void OnFileDownloaded(object sender, DownloadEventArgs e)
        {
            // Both branches re-enable the update image, so FileSaved does not change the result.
            if (e.FileSaved)
            {
                ShowActivityIndicator(false);
            }
            else
            {
                ShowActivityIndicator(false);
            }
        }

        void OnProgressValueChanged(object sender, ProgressEventArgs e)
        {
            try
            {
                DownloadProgressBar.Progress = e.ProgressP;
                // ProgressP is a fraction. For example, 0.456 times 100 gives 45.6, which
                // Convert.ToInt32 rounds to 46, and the label shows "46 %".
                Percentage = System.Convert.ToInt32(e.ProgressP * 100);
                // At 100 or above, the update image is hidden, the completion flag is set and the
                // value is clamped, so 1.02 shows "100 %".
                if (Percentage >= 100)
                {
                    ImgUpdate.IsVisible = false;
                    IsDownloadComplete = true;
                    Percentage = 100;                    
                }
                lblPercentage.Text = Percentage.ToString() + " %";
            }
            catch (System.Exception ex)
            {
            }
        }

        /// <summary>
        /// Only the false case has an effect: it re-enables the update image. Passing true changes
        /// nothing here.
        /// </summary>
        public void ShowActivityIndicator(bool IsShow)
        {
            try
            {
                if (!IsShow)
                {
                    ImgUpdate.IsEnabled = true;
                }
            }
            catch (System.Exception ex)
            {

            }
        }

    }
}
