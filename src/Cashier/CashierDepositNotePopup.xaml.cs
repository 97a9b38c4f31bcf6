/*
 * Shows a popup whose deposit-note or withdraw-note grid is chosen by the caller's string. A close
 * button pops the top popup.
 */
using RalriBex.UtilityClasses;
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalriBex.Views.Cashier
{ 
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CashierDepositNotePopup : Rg.Plugins.Popup.Pages.PopupPage
    { 
		public CashierDepositNotePopup(string CallFrom)
		{	
			InitializeComponent ();
			// Any other CallFrom value leaves both grids as the XAML sets them.
			if (CallFrom == "CallFromDepositeNote")
            {
                NoteGrid.IsVisible = true;
                WithdrawNoteGrid.IsVisible = false;
            }
            else if (CallFrom == "CallFromWithdrawNote")
            {
                WithdrawNoteGrid.IsVisible = true;
                NoteGrid.IsVisible = false;
            }
		}

        void OnBtnClosePopup(object sender, EventArgs args)
        {
            try
            {
                // The count check skips the pop when no popup is open. Any exception is swallowed,
                // and PopAsync is not awaited.
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    PopupNavigation.Instance.PopAsync(true);
                }
            }
            catch (Exception)
            {
            }

        }
        /// <summary>
        /// Returning false leaves the back press unhandled by this page.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return false;
        }
    }
}
