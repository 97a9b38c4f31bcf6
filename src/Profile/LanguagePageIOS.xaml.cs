/*
 * Lets the player choose English or Hindi and applies that choice to the app. The page binds to a
 * ProfilePageViewModel whose SelectedLang holds the pending choice. OnAppearing loads it from the
 * stored setting. The language buttons and reset change it through SetLangTab, which also swaps
 * the opacity of paired button images. Saving stores the choice and sets the app culture. It then
 * either shows a confirmation popup (when opened from Settings) or replaces the main page with the
 * login page. Handlers catch exceptions, and most trace the message instead of rethrowing.
 */
using RalriBex.UtilityClasses;
using RalriBex.ViewModels.Profile;
using Plugin.Multilingual;
using System;
using TouchEffect;
using TouchEffect.EventArgs;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalriBex.Views.Profile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LanguagePageIOS : ContentPage
    {
        /// <summary>
        /// Decides what saving does next: exactly "Settings" pushes the confirmation popup, and any
        /// other value, including null, goes to the login page.
        /// </summary>
        string callFrom;
        public bool IsPageOpen = false;
        
        /// <summary>
        /// Holds the pending selection; nothing reaches the stored settings until
        /// SaveLanguageSetting runs.
        /// </summary>
        ProfilePageViewModel vm = new ProfilePageViewModel();

        /// <summary>
        /// CallFrom "Settings" (the player is logged in): confirming asks to restart the app.
        /// </summary>
        public LanguagePageIOS(string CallFrom)
        {
            callFrom = CallFrom;
            BindingContext = vm;
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            try
            {
                // Runs on every appearance, so an unsaved selection from an earlier visit is
                // replaced by the stored language.
                vm.SelectedLang = SettingsImplementationChanges.Lang;
                SetLangTab(vm.SelectedLang);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error General Settings-OnAppearing " + ex.Message.ToString());
            }
        }

        public void OnEnglishBtnClick(object sender, EventArgs args)
        {
            try
            {
                SetLangTab("en");
            }
            catch (Exception e)
            {
                ModCommon.TraceLog("Error General Settings-OnDisableBtnClick " + e.Message.ToString());
            }
        }

        public void OnHindiBtnClick(object sender, EventArgs args)
        {
            try
            {
                SetLangTab("hi");
            }
            catch (Exception e)
            {
                ModCommon.TraceLog("Error General Settings-OnDisableBtnClick " + e.Message.ToString());
            }
        }

        /// <summary>
        /// Method to Active/Deactive Language.
        /// </summary>
        /// <param name="languageCode">"en" or "hi"</param>
        private void SetLangTab(string languageCode)
        {
            try
            {
                // Each button has two overlaid images whose opacities are swapped. A code other
                // than "en" or "hi" changes neither the images nor vm.SelectedLang.
                if (languageCode == "en")
                {
                    EnglishBtn.Opacity = 0;
                    EnglishBtn1.Opacity = 1;
                    HindiBtn.Opacity = 1;
                    HindiBtn1.Opacity = 0;
                    vm.SelectedLang = "en";
                }
                else if (languageCode == "hi")
                {
                    EnglishBtn.Opacity = 1;
                    EnglishBtn1.Opacity = 0;
                    HindiBtn.Opacity = 0;
                    HindiBtn1.Opacity = 1;
                    vm.SelectedLang = "hi";
                }
            }
            catch (Exception e)
            {
                ModCommon.TraceLog("Error Language Settings-SetLangTab " + e.Message.ToString());
            }
        }

        public async void OnConfirm(object sender, EventArgs args)
        {
            try
            {
                // OnSaveClick is async void, so this catch only sees errors raised before its
                // first await; OnSaveClick traces its own errors.
                OnSaveClick();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// handle the Save button touch completed event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private void Handle_TouchCompleted(VisualElement sender, TouchCompletedEventArgs args)
        {
            try
            {
                // Same save path as OnConfirm, reached through the touch effect instead of a
                // click.
                OnSaveClick();
            }
            catch (Exception e)
            {
                ModCommon.TraceLog("Error Language Settings-Handle_TouchCompleted " + e.Message.ToString());
            }
        }

        /// <summary>
        /// Method to save the language and return to the login screen.
        /// </summary>
        public async void OnSaveClick()
        {
            try
            {
                SaveLanguageSetting();
                // Ordinal, case-sensitive comparison: "settings" would take the login branch.
                if (callFrom == "Settings")
                {
                    await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new ConfirmLanguageSetting());
                    return;
                }
                // Assigning MainPage discards the current navigation stack, so this page cannot be
                // returned to with Back.
                App.Current.MainPage = new LOGIN.LoginPage(new Lobby.MainTabPage());

            }
            catch (Exception e)
            {
                ModCommon.TraceLog("Error Language Settings-OnSaveClick " + e.Message.ToString());
            }
        }

        /// <summary>
        /// Method to save the language settings.
        /// </summary>
        public void SaveLanguageSetting()
        {
            try
            {
                SettingsImplementationChanges.Lang = vm.SelectedLang;
                // Only an empty value is set to "NO"; any existing value, such as "YES", is left
                // as it is.
                if (SettingsImplementationChanges.ShowLangPopup == "")
                {
                    SettingsImplementationChanges.ShowLangPopup = "NO";
                }
                // Lang is already stored before this line. If SelectedLang is not a valid culture
                // name, the constructor throws and is traced here, leaving the stored language
                // changed but the current culture unchanged.
                System.Globalization.CultureInfo ci = new System.Globalization.CultureInfo(vm.SelectedLang);
                CrossMultilingual.Current.CurrentCultureInfo = ci;

               
            }
            catch (Exception e)
            {
                ModCommon.TraceLog("Error Language Settings-SaveLanguageSetting " + e.Message.ToString());
            }
        }

        /// <summary>
        /// Method for resetting the language settings
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        public void OnResetButton(object sender, EventArgs args)
        {
            try
            {
                // Only resets the pending selection to English; the stored language is unchanged
                // until the player saves.
                SetLangTab("en");
                CustomToast.ShortMessage("Language settings Reset successfully!!!");
            }
            catch (Exception e)
            {
                ModCommon.TraceLog("Error Language Settings-OnResetButton " + e.Message.ToString());
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Cleared whenever the page leaves the screen, whether it is popped or covered by the
            // popup or another page.
            IsPageOpen = false;
        }
        
    }
}
