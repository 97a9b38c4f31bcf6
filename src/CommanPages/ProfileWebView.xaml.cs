/*
 * Opens a popup whose web view loads the club page for the key, built as BaseURL + "/pages/" +
 * key, so the key "terms" loads {BaseURL}/pages/terms. Closing removes the popup from the popup
 * stack and logs any failure.
 */
using System;
using RalriBex.UtilityClasses;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalriBex.Views.CommanPages
{
    /// <summary>Shows one of the club's web pages (Terms of Service, ...) by its key.</summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProfileWebView : Rg.Plugins.Popup.Pages.PopupPage
    {
        public ProfileWebView(string pageKey)
        {
            InitializeComponent();
            PageView.Source = ModCommon.BaseURL + "/pages/" + pageKey;
        }

        async void OnBtnClose(object sender, EventArgs args)
        {
            try
            {
                await PopupNavigation.Instance.RemovePageAsync(this);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ProfileWebView OnBtnClose " + ex.Message);
            }
        }
    }
}
