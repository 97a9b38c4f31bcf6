/*
 * Shows a withdrawal confirmation popup whose labels are filled from the WithdrawConditionsData
 * passed to the constructor each time the page appears. Yes proceeds only when the eligible amount
 * is above zero and IsPageOpen is true; it removes the popup and then raises PopupConfirm. No, the
 * close control and the back button raise PopupClose instead. Disappearing clears IsPageOpen and
 * the content, so a closed instance shows nothing if displayed again.
 */
using Rg.Plugins.Popup.Enums;
using RalriBex.Models;
using RalriBex.UtilityClasses;
using RalriBex.Views.CocossharpGameTable.POPUPPAGES;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using System.Linq;
using System.Threading.Tasks;
using TouchEffect;
using TouchEffect.EventArgs;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalriBex.Views.Cashier
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WithdrawConfirmPopup : PopupPage
    {
        public event PopupCloseDelegate PopupConfirm;

        public event PopupCloseDelegate PopupClose;

        /// <summary>
        /// Public flag that gates the Yes path; OnBtnYes and OnDisappearing reset it to false.
        /// </summary>
        public bool IsPageOpen = false;
        WithdrawConditionsData ObjWithdrawData;

        public WithdrawConfirmPopup(WithdrawConditionsData ObjWithdraw)
        {
            InitializeComponent();
            ObjWithdrawData = ObjWithdraw;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            ShowWithdrawDataList();
        }

        public void ShowWithdrawDataList()
        {
            try
            {
                lblWithdrawAmount.Text = "Withdraw Amount : " + ObjWithdrawData.WithdrawAmount;
                lblActualWithdrawAmount.Text = "Eligible Withdraw Amount: " + ObjWithdrawData.ActualWithdraw;
                lblWagerCharge.Text = "Wager Charge : " + ObjWithdrawData.WagerCharge;
                lblAccumWager.Text = "Accumulated Wager : " + ObjWithdrawData.AccumWagere;
                lblExpectedVIP.Text = "Expected VIP Point : " + ObjWithdrawData.ExpectedVIPPoint;
                lblAccumVIP.Text = "Accumulated VIP : " + ObjWithdrawData.AccumVIP;
                lblTDS.Text = "TDS Amount : " + ObjWithdrawData.TDSAmount;
                // The TotalWithdrawal and TotalDeposit values are parsed as doubles; for example
                // "500" and "300" give the text "200 = 500 - 300". A value that fails to parse
                // throws, which is logged and leaves this label unset while the labels above are
                // already filled.
                var fomula = Convert.ToDouble(ObjWithdrawData.TotalWithdrawal) - Convert.ToDouble(ObjWithdrawData.TotalDeposit);
                lblFormulaValues.Text = string.Format("{0} = {1} - {2} ", fomula, ObjWithdrawData.TotalWithdrawal, ObjWithdrawData.TotalDeposit);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ShowWithdrawDataList : " + ex.Message);
            }


        }

        async void OnBtnYes(VisualElement sender, TouchCompletedEventArgs args)
        {
            try
            {
                // An amount of zero or less shows the toast and keeps the popup open; an amount
                // that fails to convert is only logged.
                if (Convert.ToDouble(ObjWithdrawData.ActualWithdraw) > 0)
                {
                    // Only the first Yes confirms; a second tap while the popup closes does nothing.
                    if (!IsPageOpen) return;
                    IsPageOpen = false;
                    // The popup is removed before PopupConfirm is raised, so its handler runs
                    // after the page has left the popup stack.
                    await ClosePopup();
                    PopupConfirm?.Invoke();
                    return;
                }
                UtilityClasses.CustomToast.ShortMessage("Eligible withdraw amount must be greater than zero!!");
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error WithdrawConfirmPopup OnBtnYes " + ex.Message);
            }
        }

        async void OnBtnNo(VisualElement sender, TouchCompletedEventArgs args)
        {
            try
            {
                await ClosePopup();
                PopupClose?.Invoke();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error WithdrawConfirmPopup OnBtnNo " + ex.Message);
            }
        }
        async void OnBtnClosePopup(object sender, EventArgs args)
        {
            try
            {
                await ClosePopup();
                PopupClose?.Invoke();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error WithdrawConfirmPopup OnBtnClosePopup " + ex.Message);
            }
        }
        public async Task ClosePopup()
        {
            try
            {
                // Removal is skipped when the page is no longer on the popup stack, so closing
                // twice does nothing.
                if (PopupNavigation.Instance.PopupStack.Contains(this))
                {
                    await PopupNavigation.Instance.RemovePageAsync(this, true);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error WithdrawConfirmPopup-ClosePopup " + ex.Message);
            }


        }
        protected override bool OnBackButtonPressed()
        {
            // Only the event is raised here; returning false leaves the back press unhandled by
            // this page, so the popup library handles it.
            PopupClose?.Invoke();
            return false;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            IsPageOpen = false;
            // Clearing Content drops the visual tree.
            Content = null;
        }
    }
}
