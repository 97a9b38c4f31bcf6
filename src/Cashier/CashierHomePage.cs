/*
 * Code-behind handlers for a cashier page. They hide the tab panels, copy a chosen saved bank's
 * details into the view model `vm`, ask the socket client to refill play money and then fetch
 * credit info, and reset the withdraw form when its confirmation popup closes. They share `vm`,
 * `_BankDetailList` and `App.objMainUserViewModel`. Each method catches its own exceptions and
 * writes them to the trace log instead of rethrowing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using RalriBex;
using RalriBex.UtilityClasses;
using RalriBex.ViewModels.Cashier;
using RalriBex.Views.CommanPages;
using Plugin.Multilingual;
using Xamarin.Forms.Internals;
using static RalriBex.UtilityClasses.ModCommon;

namespace RalriBex.Views.Cashier
{
    public partial class CashierHomePage : ContentPage
    {
        /// <summary>
        /// Contains no await, so it finishes synchronously. The panels are hidden from inside
        /// one-tick animations (rate 1, length 1), so `IsVisible` changes on the animation
        /// callback, possibly after this method returns.
        /// </summary>
        private async Task HideAllTabs()
        {
            try
            {
                // Each animation has its own handle name, so the six hides run side by side
                // instead of replacing one another.
                DepositMoney.Animate("HIDETAB1", new Animation(v =>
                    {
                        DepositMoney.IsVisible = false;
                    }, 0, 1), 1, 1, Easing.Linear);

                WithdrawMoney.Animate("HIDETAB2", new Animation(v =>
                    {
                        WithdrawMoney.IsVisible = false;
                    }, 0, 1), 1, 1, Easing.Linear);

                AddBank.Animate("HIDETAB3", new Animation(v =>
                    {
                        AddBank.IsVisible = false;
                    }, 0, 1), 1, 1, Easing.Linear);

                History.Animate("HIDETAB4", new Animation(v =>
                    {
                        History.IsVisible = false;
                    }, 0, 1), 1, 1, Easing.Linear);
                Profile.Animate("HIDETAB5", new Animation(v =>
                    {
                        Profile.IsVisible = false;
                    }, 0, 1), 1, 1, Easing.Linear);
                ChangeEmail.Animate("HIDETAB6", new Animation(v =>
                    {
                        ChangeEmail.IsVisible = false;
                    }, 0, 1), 1, 1, Easing.Linear);
                // The highlight boxes are cleared at once rather than through an animation.
                // Profile and ChangeEmail have no box reset here.
                DepositBox.Opacity = 0;
                WithdrawBox.Opacity = 0;
                AddBankBox.Opacity = 0;
                HistoryBox.Opacity = 0;
                DashboardBox.Opacity = 0;



            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Cashier-HideAllTabs " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Whatever object arrives is stored as the selected bank without any checks.
        /// </summary>
        async void LoadBankMenuSlide(dynamic objAllBanks)
        {
            try
            {
                vm.SelectedBank = objAllBanks;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Cashier-LoadBankMenuSlide " + ex.Message.ToString());
            }
        }


        /// <summary>
        /// Only the first element of each list is used. For example, Index [2] copies row 2 of
        /// `objdetails` into the form fields.
        /// </summary>
        async void LoadSaveBankMenuSlide(List<string> objCommandParameter, List<int> Index)
        {
            try
            {
                // If either list is empty, `First` throws and the exception is logged. If `Index`
                // is the empty one, `SelectedBankName` has already been updated by then.
                vm.SelectedBankName = objCommandParameter.First();
                vm.BankIndex = Index.First();
                // An index outside `objdetails` throws here, leaving `SelectedBankName` and
                // `BankIndex` changed but the detail fields unchanged.
                vm.BankName = _BankDetailList.objdetails[vm.BankIndex].BankName;
                vm.AccountName = _BankDetailList.objdetails[vm.BankIndex].AccountName;
                vm.AccountNumber = _BankDetailList.objdetails[vm.BankIndex].AccountNo;
                vm.IFSCCode = _BankDetailList.objdetails[vm.BankIndex].IFSC_Code;
                vm.BranchName = _BankDetailList.objdetails[vm.BankIndex].Branch;
                vm.UserCity = _BankDetailList.objdetails[vm.BankIndex].City;
                vm.AccountType = _BankDetailList.objdetails[vm.BankIndex].AccountType;
                vm.ShowBankAddress = _BankDetailList.objdetails[vm.BankIndex].Address;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Cashier-LoadSaveBankMenuSlide " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// The outer and inner try blocks only cover queueing the work onto the main thread.
        /// Exceptions raised later inside the queued lambda are not caught by either one.
        /// </summary>
        async void ReloadChips()
        {
            try
            {
                try
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {

                        // The message fields are tab-separated and the message ends with a
                        // newline.
                        App.objMainUserViewModel.objAsyncSocketClient.SendCommand.Execute(
                        string.Format("REFILLPLAYMONEY\t" + App.objMainUserViewModel.UserEmail + "\t" + App.objMainUserViewModel.SkinID.ToString() + "\n"));

                        // This is queued right after the refill request in the same callback, so
                        // it is sent second.
                        App.objMainUserViewModel.objAsyncSocketClient.SendCommand.Execute(
                        string.Format("CREDITINFO\n"));

                        // The toast shows once both commands are handed to the client, without
                        // waiting for any reply from the server.
                        CustomToast.ShortMessage("Chips reload successfully");
                    });
                }

                catch (Exception ex)
                {
                    ModCommon.TraceLog("Error IPhoneMenuOption OnDashboardClick" + ex.Message.ToString());
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Cashier-ReloadChips " + ex.Message.ToString());
            }
        }

        async Task PopupCloseCommand(object obj, EventArgs e)
        {
            try
            {

                // When the email is unverified, closing the popup does nothing.
                if (App.objMainUserViewModel.IsEmailVerified)
                {
                    SetTabs(BindEmailFromTab);
                }


            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Cashier-PopupCloseCommand " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Puts the withdraw form back to its placeholders, hides the message and loader, and
        /// clears the password.
        /// </summary>
        async Task WithdrawConfirmation_PopupClose(object obj, EventArgs e)
        {
            try
            {
                vm.WithdrawAmount = "";
                vm.Password = "";
                vm.SavedBankName = "Select Bank";
                vm.SavedAccountNumber = "***************";
                vm.WithdrawAcctNo = "";
                vm.WithdrawIFSCCode = "";
                vm.WithdrawMsg = "";
                vm.IsShowWithdrawMsg = false;
                vm.IsShowLoadrPage = false;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Cashier-WithdrawConfirmation_PopupClose " + ex.Message.ToString());
            }
        }

    }
}
