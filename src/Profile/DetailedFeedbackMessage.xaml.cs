/*
 * Shows one feedback item's type and message in a popup. The constructor binds a new view model,
 * then copies two values from the passed object into it, and the close handler removes the top
 * popup.
 */
using RalriBex.UtilityClasses;
using RalriBex.ViewModels.Profile;
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalriBex.Views.Profile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DetailedFeedbackMessage : Rg.Plugins.Popup.Pages.PopupPage
    {
        ProfilePageViewModel vm = new ProfilePageViewModel();
        public DetailedFeedbackMessage(dynamic obj)
        {
            BindingContext = vm;
            InitializeComponent();
            // Members of the dynamic argument are resolved at runtime, so an object lacking these
            // properties throws here.
            vm.FeedbackType = obj.FeedbackTypeDetail;
            vm.FeedbackMessage = obj.Message;
        }
        void OnBtnClosePopup(object sender, System.EventArgs args)
        {
            try
            {
                // The count check skips popping when no popup is open.
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    PopupNavigation.Instance.PopAsync(true);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Tournament-OnBtnClosePopup " + ex.Message);
            }
        }
        protected override bool OnBackButtonPressed()
        {
            // Returning false leaves the back press unhandled by this page.
            return false;
        }
    }
}
