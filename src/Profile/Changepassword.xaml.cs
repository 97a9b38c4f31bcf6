/*
 * A password-change popup with its own ProfilePageViewModel, which does the server call and
 * reports success. The page disables save during the call, removes itself on success, and sets
 * IsPageOpen back to false once it leaves the screen.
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
    /// <summary>Changes the player's password on the server: the old password and the new one.</summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Changepassword : Rg.Plugins.Popup.Pages.PopupPage
    {
        /// <summary>
        /// This flag is only lowered here, in OnDisappearing; raising it is left to whoever opens
        /// the popup.
        /// </summary>
        public bool IsPageOpen = false;
        ProfilePageViewModel vm = new ProfilePageViewModel();

        public Changepassword()
        {
            // Assigned before InitializeComponent so the XAML's bindings resolve against this vm
            // from the start.
            BindingContext = vm;
            InitializeComponent();
        }

        /// <summary>Save: the server's answer is toasted; the popup closes once the server accepts.</summary>
        async void Handle_TouchCompleted(VisualElement sender, TouchCompletedEventArgs args)
        {
            try
            {
                // Locked while the request is pending so that repeated taps cannot queue several
                // password changes. Both exit paths unlock it.
                lblSaveButton.IsEnabled = false;
                // A false result leaves the popup open for another try. On success, removal is
                // skipped if the popup has already left the stack, for example through the close
                // button.
                if (await vm.ChangePassword() && PopupNavigation.Instance.PopupStack.Contains(this))
                    await PopupNavigation.Instance.RemovePageAsync(this);
                lblSaveButton.IsEnabled = true;
            }
            catch (Exception ex)
            {
                lblSaveButton.IsEnabled = true;
                ModCommon.TraceLog("Error Changepassword-Handle_TouchCompleted " + ex.Message);
            }
        }

        void OnBtnClosePopup(object sender, EventArgs args)
        {
            if (PopupNavigation.Instance.PopupStack.Count > 0)
            {
                // This is not awaited, and it closes whatever popup is on top rather than this
                // page in particular.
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
