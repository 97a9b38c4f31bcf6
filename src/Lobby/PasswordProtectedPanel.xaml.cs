/*
 * Shows a popup that asks for a table password and reports the result to its owner through the
 * ProtectedTableCommand event. OK passes the stored lobby object to the view model's
 * CheckPassword; on success the popup closes and subscribers get true. On failure the view model's
 * Password is cleared and a toast is shown. Close and cancel report false, and the hardware back
 * button is consumed so it cannot dismiss the popup.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using RalriBex.ViewModels.Lobby;
using RalriBex.Models;
using Rg.Plugins.Popup.Services;
using RalriBex.UtilityClasses;

namespace RalriBex.Views.Lobby
{
    /// <summary>
    /// Receives true when the password check passed and false when the user closed or cancelled.
    /// </summary>
    public delegate System.Threading.Tasks.Task ProtectedTableCommandDelegate(bool IsPasswordOK);

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PasswordProtectedPanel : Rg.Plugins.Popup.Pages.PopupPage
    {
        /// <summary>
        /// Each panel has its own view model, which also serves as the BindingContext.
        /// </summary>
        GameLobbyViewModel vm = new GameLobbyViewModel();

        public event ProtectedTableCommandDelegate ProtectedTableCommand;
        /// <summary>
        /// Kept only to be handed to CheckPassword when OK is tapped.
        /// </summary>
        object LobbyData;
        public PasswordProtectedPanel(object ObjLobbyData)
        {

            LobbyData = ObjLobbyData;
            // Set before InitializeComponent so the XAML bindings resolve against this view model
            // as they are created.
            BindingContext = vm;

            InitializeComponent();
        }

        void OnBtnClosePopup(object sender, System.EventArgs args)
        {
            try
            {
                // Subscribers are told false before the pop is requested, and the pop is not
                // awaited.
                if (ProtectedTableCommand != null)
                {
                    ProtectedTableCommand(false);
                }
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    PopupNavigation.Instance.PopAsync();
                }
            }
            catch (Exception)
            {
            }
        }
        void OnTapPass(object sender, System.EventArgs args)
        {
            try
            {
                // EyeOn at opacity 1 goes with masked text; for example, opacity 0 becomes 1 and
                // IsPassword becomes true.
                if (EyeOn.Opacity == 0)
                {
                    EyeOn.Opacity = 1;
                    EyeOff.Opacity = 0;

                    Password.IsPassword = true;


                }
                else
                {
                    EyeOn.Opacity = 0;
                    EyeOff.Opacity = 1;

                    Password.IsPassword = false;
                }

                if (Password.Text != null)
                {
                    // Puts the caret back at the end of the text after the mask changes.
                    Password.CursorPosition = Password.Text.Length;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error PasswordProtectedPanel " + "OnTapPass" + ex.Message.ToString());
            }
        }
        private async void OnBtnCanclePopup(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {
                // Unlike the close handler, this waits for the popup to leave before telling
                // subscribers false.
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    await PopupNavigation.Instance.PopAsync();
                }

                if (ProtectedTableCommand != null)
                {
                    ProtectedTableCommand(false);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error PasswordProtectedPanel " + "OnBtnFoldPopup" + ex.Message.ToString());
            }

        }
        private async void OnBtnOK(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {
                if (await vm.CheckPassword(LobbyData))
                {
                    if (PopupNavigation.Instance.PopupStack.Count > 0)
                        await PopupNavigation.Instance.PopAsync();

                    if (ProtectedTableCommand != null)
                    {
                        ProtectedTableCommand(true);
                    }
                }
                else
                {
                    // Clears the view model's password so the user can try again.
                    vm.Password = "";
                    CustomToast.ShortMessage("Invalid Password !!!");
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error PasswordProtectedPanel " + "OnBtnFoldPopup" + ex.Message.ToString());
            }
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the back press as handled, so the popup stays open.
            return true;
        }
    }
}
