/*
 * Drives a registration page bound to a LoginViewModel, which performs the actual registration and
 * reports back through two events: RegisterSuccess closes the page, and ShowHideRegistrationLoader
 * toggles the busy indicator. The privacy-policy checkbox and the password eye icon are each two
 * stacked views, and the visible one, chosen by opacity, holds the current state. Every handler
 * catches its own exceptions and logs them through ModCommon.TraceLog.
 */
using RalriBex.LanguageHelpers;
using RalriBex.UtilityClasses;
using RalriBex.ViewModels;
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalriBex.Views.IPhone
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IPhoneRegister : ContentPage
    {
        LoginViewModel vm = new LoginViewModel();

        public IPhoneRegister()
        {
            // Acceptance is reset before binding so the page always opens unaccepted.
            vm.IsAcceptPrivacyPolicy = false;
            // The context is set before InitializeComponent so the XAML bindings resolve against
            // this view model when the page loads.
            BindingContext = vm;
            InitializeComponent();
            vm.RegisterSuccess += () => { OnRegisterSuccess(); };
            vm.ShowHideRegistrationLoader += (string LoaderName, bool IsShow) => { ShowPageLoders(LoaderName, IsShow); };
        }

        private void ShowToastMessage(string msg)
        {
            // Toasts are marshalled to the UI thread because view model callbacks may arrive from
            // background work.
            Device.BeginInvokeOnMainThread(() => CustomToast.ShortMessage(msg));
        }

        void OnBtnClose(object sender, EventArgs args)
        {
            try
            {
                Navigation.PopModalAsync();
            }
            catch (Exception exp)
            {
                ModCommon.TraceLog("Error IPhoneRegister-OnBtnClose " + exp.Message);
            }
        }

        public void OnAcceptBtnClick(object sender, EventArgs args)
        {
            try
            {
                // The checkbox state is read from AcceptBtn1's opacity, so its XAML starting
                // opacity must agree with the false value set in the constructor.
                if (AcceptBtn1.Opacity == 0)
                {
                    AcceptBtn1.Opacity = 1;
                    AcceptBtn.Opacity = 0;
                    vm.IsAcceptPrivacyPolicy = true;
                }
                else
                {
                    AcceptBtn.Opacity = 1;
                    AcceptBtn1.Opacity = 0;
                    vm.IsAcceptPrivacyPolicy = false;
                }
            }
            catch (Exception exp)
            {
                ModCommon.TraceLog("Error IPhoneRegister-OnAcceptBtnClick " + exp.Message);
            }
        }

        public void OnAcceptLableClick(object sender, EventArgs args)
        {
            try
            {
                // The terms page opens as a popup through the plugin's popup stack, not the modal
                // stack, so this page stays beneath it.
                CommanPages.ProfileWebView OpenTermsOfService = new CommanPages.ProfileWebView("TermsOfServices");
                PopupNavigation.Instance.PushAsync(OpenTermsOfService);
            }
            catch (Exception exp)
            {
                ModCommon.TraceLog("Error IPhoneRegister-OnAcceptLableClick " + exp.Message);
            }
        }

        public void OnRegisterSuccess()
        {
            try
            {
                // Closes the page without animation once the view model reports success.
                Navigation.PopModalAsync(false);
            }
            catch (Exception exp)
            {
                ModCommon.TraceLog("Error IPhoneRegister-OnRegisterSuccess " + exp.Message);
            }
        }

        private void OnTapPass(object sender, EventArgs args)
        {
            try
            {
                // The length is read before toggling; if RegPassword is null this throws, the
                // catch logs it, and the mask is not toggled.
                int textLength = vm.RegPassword.Length;
                // EyeOn being hidden means the text is currently shown, so this tap masks it
                // again.
                if (EyeOn.Opacity == 0)
                {
                    EyeOn.Opacity = 1;
                    EyeOff.Opacity = 0;
                    txt_Password.IsPassword = true;
                }
                else
                {
                    EyeOn.Opacity = 0;
                    EyeOff.Opacity = 1;
                    txt_Password.IsPassword = false;
                }
                // Reset the cursor after switching IsPassword, at the end of the text.
                txt_Password.CursorPosition = textLength;
            }
            catch (Exception exp)
            {
                ModCommon.TraceLog("Error IPhoneRegister-OnTapPass " + exp.Message);
            }
        }

        public async void ShowPageLoders(string LoderName, bool IsShow)
        {
            try
            {
                // Only the "REGISTERCLICK" loader is handled; any other name is ignored.
                if (LoderName == "REGISTERCLICK")
                {
                    if (IsShow)
                    {
                        LoderRegisterParent.IsVisible = true;
                        PageRegisterLoder.IsRunning = true;
                        // Pulses the button to 95% size and back, 100 ms each way, as tap feedback
                        // while the loader runs.
                        await Btn_RegisterUser.ScaleTo(0.95, 100);
                        await Btn_RegisterUser.ScaleTo(1, 100);
                    }
                    else
                    {
                        LoderRegisterParent.IsVisible = false;
                        PageRegisterLoder.IsRunning = false;
                    }
                }
            }
            catch (Exception exp)
            {
                ModCommon.TraceLog("Error Register-ShowPageLoders " + exp.Message);
            }
        }
    }
}
