/*
 * A popup page that binds to its own ProfilePageViewModel and leaves the server request to it. The
 * page only locks the save button while the request runs, closes itself when the view model
 * reports success, and clears IsPageOpen when it disappears.
 */
using System;
using System.Linq;
using RalriBex.UtilityClasses;
using RalriBex.ViewModels.Profile;
using Rg.Plugins.Popup.Services;
using TouchEffect.EventArgs;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalriBex.Views.Profile
{
    /// <summary>Binds an e-mail address to the player's account on the server.</summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BindMailBox : Rg.Plugins.Popup.Pages.PopupPage
    {
        /// <summary>
        /// This page only ever resets the flag to false; anything that sets it true does so from
        /// outside.
        /// </summary>
        public bool IsPageOpen = false;
        ProfilePageViewModel vm = new ProfilePageViewModel();

        public BindMailBox()
        {
            // The context is set before the XAML is loaded, so the bindings attach to vm while the
            // page is being built.
            BindingContext = vm;
            InitializeComponent();
        }

        /// <summary>Save: the server's answer is toasted; the popup closes once the server accepts.</summary>
        async void Handle_TouchCompleted(VisualElement sender, TouchCompletedEventArgs args)
        {
            try
            {
                // The button is locked for the whole await so a second tap cannot send a second
                // request. It is unlocked again on both the success path and the exception path.
                lblSaveButton.IsEnabled = false;
                // The popup closes only on a true result, and only if it is still on the popup
                // stack. If it was closed while the request ran, no removal is attempted.
                if (await vm.BindMailBox() && PopupNavigation.Instance.PopupStack.Contains(this))
                    await PopupNavigation.Instance.RemovePageAsync(this);
                lblSaveButton.IsEnabled = true;
            }
            catch (Exception ex)
            {
                lblSaveButton.IsEnabled = true;
                ModCommon.TraceLog("Error BindMailBox-Handle_TouchCompleted " + ex.Message);
            }
        }

        void OnBtnClosePopup(object sender, EventArgs args)
        {
            if (PopupNavigation.Instance.PopupStack.Count > 0)
            {
                // This pops the topmost popup, which is this page only when nothing was pushed
                // over it. The task is not awaited.
                PopupNavigation.Instance.PopAsync();
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            IsPageOpen = false;
        }
    }
}
