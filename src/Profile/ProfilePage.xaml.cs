using System;
using RalriBex.UtilityClasses;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalriBex.Views.Profile
{
    /// <summary>
    /// The player's profile, opened from the lobbies' nickname: name, e-mail, balance and the way to
    /// the settings, career, feedback, language and contact pages.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProfilePage : ContentPage
    {
        public ProfilePage()
        {
            InitializeComponent();
        }

        async void OnBackClick(object sender, EventArgs args)
        {
            try
            {
                App.objMainUserViewModel.isBackBtnVisible = false;
                await Navigation.PopModalAsync();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ProfilePage-OnBackClick " + ex.Message);
            }
        }

        // The settings and contact popups drop their content when closed, so each tap makes a new one.
        void OnSettingsTap(object sender, EventArgs args) => OpenPopup(() => new SettingPopup());

        void OnFeedbackTap(object sender, EventArgs args) => OpenPopup(() => new FeedbackRecordList());

        void OnContactTap(object sender, EventArgs args) => OpenPopup(() => new ContactPopup());

        void OnCareerTap(object sender, EventArgs args) => OpenPage(() => new Career.Career());

        void OnLanguageTap(object sender, EventArgs args) => OpenPage(() => new LanguagePageIOS("Profile"));

        /// <summary>Opens a popup unless one is already open over the page.</summary>
        async void OpenPopup(Func<PopupPage> create)
        {
            try
            {
                if (PopupNavigation.Instance.PopupStack.Count == 0)
                    await PopupNavigation.Instance.PushAsync(create());
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ProfilePage-OpenPopup " + ex.Message);
            }
        }

        /// <summary>Opens a page over the profile unless another one already is.</summary>
        async void OpenPage(Func<Page> create)
        {
            try
            {
                if (Navigation.ModalStack.Count == 0 || Navigation.ModalStack[Navigation.ModalStack.Count - 1] == this)
                    await Navigation.PushModalAsync(create());
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ProfilePage-OpenPage " + ex.Message);
            }
        }
    }
}
