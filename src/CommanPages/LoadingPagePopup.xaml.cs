/*
 * Shows a loading overlay as a popup. A tap on it closes the top popup, but only while a game
 * table is open, and the back button cannot close it. Disappearing clears the IsPageOpen flag.
 */
using RalriBex.UtilityClasses;
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalriBex.Views.CommanPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoadingPagePopup 
    {
        public bool IsPageOpen = false;

        public LoadingPagePopup()
        {
            InitializeComponent();
        }

        //When tapped on popup page
        public void OnGridTap(Object sender, EventArgs args)
        {
            try
            {                
                // The count check keeps PopAsync from being called on an empty popup stack; in
                // every other case the tap does nothing.
                if (ModCommon.IsGameTableOpen && PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    PopupNavigation.Instance.PopAsync();
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog(String.Format("LoadingPagePopup - OnGridTap {0} {1}", ex.Message, ex.StackTrace));
            }
        }

        /// <summary>
        ///  Called when Back button is pressed
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            // Returning true consumes the press, so back does not dismiss the overlay.
            return true;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            IsPageOpen = false;
        }
    }
}
