/*
 * Shows a popup with a title and a web view that loads a given link. The constructor builds the
 * view and starts loading, showing a blank dark HTML page first and switching to the live URL
 * about a second later. The close button takes the popup off the popup stack, and the content is
 * dropped when the page disappears.
 */
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Xaml.Diagnostics;

namespace RalriBex.Views.CommanPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GiftPopup : PopupPage
    {
        public GiftPopup (string Title, string Link)
		{
			InitializeComponent ();
            SetGiftLink(Title, Link);
            UtilityClasses.ModCommon.TraceLog("GiftPopup Shows");
        }

        /// <summary>
        /// Declared async void, so the constructor does not wait for it, and any error is only
        /// logged. The title is set after the delay, so the header text appears about a second
        /// after the popup opens.
        /// </summary>
        public async void SetGiftLink(string Title, string Link)
        {
            try
            {
                UrlWebViewSource LiveSource = new UrlWebViewSource();
                LiveSource.Url = Link;
                HtmlWebViewSource LoadSource = new HtmlWebViewSource();
                LoadSource.Html = "<html><body bgcolor=\"#232122\"></body></html>"; // Just for Carring Transpersent Color using WV
                WV_AppGift.Source = LoadSource;
                // This pause keeps the dark placeholder page on screen before the live URL
                // replaces it.
                await Task.Delay(1000);
                WV_AppGift.Source = LiveSource;
                lblNotifiHeader.Text = Title;
            }
            catch(Exception ex)
            {
                UtilityClasses.ModCommon.TraceLog("Error GiftPopup SetGiftLink " + ex.Message);
            }
        }

        void OnBtnClosePopup(object sender, EventArgs args)
        {
            try
            {
                // RemovePageAsync is not awaited, so an error it raises after it first yields is
                // not caught here.
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    PopupNavigation.Instance.RemovePageAsync(this);
                }
            }
            catch (Exception ex)
            {
                UtilityClasses.ModCommon.TraceLog("Error GiftPopup OnBtnClosePopup " + ex.Message);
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
                // Setting Content to null drops the web view and the other controls, so the page
                // shows nothing if it appears again.
                this.Content = null;
            }
            catch (Exception ex)
            {
                UtilityClasses.ModCommon.TraceLog("Error GiftPopup OnDisappearing " + ex.Message);
            }
        }
    }
}
