/*
 * Shows a contact popup with the app version and a support email, and turns taps into external
 * links the device opens. The constructor fills the labels from ModCommon state and logs the
 * screen metrics. Each tap handler builds a Uri and passes its string to openURL, which parses it
 * again and hands it to Device.OpenUri. ModCommon.IsPlayMoneyUser picks the email address in both
 * the label and the mail tap. Closing pops the top entry of the popup stack, and OnDisappearing
 * then clears Content.
 */
using System;
using Rg.Plugins.Popup.Services;
using RalriBex.UtilityClasses;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Animations;
using RoundedBoxView.Forms.Plugin.Abstractions;

namespace RalriBex.Views.Profile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ContactPopup : PopupPage
    {
        public ContactPopup()
        {
            InitializeComponent();
            lblVersionNumber.Text = "V " + ModCommon.CurrentVersion;
            // The address chosen here must match the one onTapMail opens, so change both together.
            lblPokerEmail.Text = ModCommon.IsPlayMoneyUser ? "info@pokerroom.example" : "care@pokerroom.example";
            ModCommon.TraceLog("Height= " + App.DisplayScreenHeight.ToString() + " Width= " + App.DisplayScreenWidth.ToString() + " Density= " + App.DSF.ToString() + " ScaleX= " + App.DisplayScaleX.ToString() + " ScaleY= " + App.DisplayScaleY.ToString() + " BarHeight= " + App.BarHeight.ToString());
        }


        // Close Popup
        void OnBtnClosePopup(object sender, EventArgs args)
        {
            try
            {
                // The count check means PopAsync is only called when some popup is on the stack;
                // it removes whichever popup is on top.
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    PopupNavigation.Instance.PopAsync(true);
                }
            }
            catch (Exception)
            {
            }
        }



        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Content is cleared after the base handling so that the page's view tree is released
            // once it is off screen.
            Content = null;
        }

        private void onTapMail(object sender, EventArgs args)
        {
            try
            {
                Uri uri;
                if (ModCommon.IsPlayMoneyUser)
                {
                    uri = new Uri("mailto:info@pokerroom.example");

                }
                else
                {
                    uri = new Uri("mailto:care@pokerroom.example");
                }
                // The mailto scheme lets the platform pass the address to a mail client.
                openURL(uri.ToString());
            }
            catch (Exception)
            {

            }
        }

        private void onTapFB(object sender, EventArgs args)
        {
            try
            {
                Uri uri = new Uri("https://www.facebook.com/ExamplePokerRoom/");
                openURL(uri.ToString());
            }
            catch (Exception)
            {

            }
        }

        private void onTapTwitter(object sender, EventArgs args)
        {
            try
            {
                Uri uri = new Uri("https://twitter.com/ExamplePokerRoom");
                openURL(uri.ToString());
            }
            catch (Exception)
            {

            }
        }

        private void openURL(string url)
        {
            try
            {
                // Any failure to parse or launch the link is caught here, so a failed tap leaves
                // the popup as it is.
                Device.OpenUri(new Uri(url));
            }
            catch (Exception ex)
            {

            }
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning false marks the back press as unhandled by this page, which leaves it to
            // the popup framework's default handling.
            return false;
        }

    }


}
