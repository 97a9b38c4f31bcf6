/*
 * Shows a popup listing withdrawal banks built from a dynamic sequence and lets the player pick
 * one. A tap resets every row's two opacity values and swaps them on the tapped row, so one row at
 * a time shows as selected. It then asks the view model for the player's saved account at that
 * bank and passes the results to subscribers through the two events before closing itself.
 * Handlers must be attached before a tap for the results to reach them.
 */
using RalriBex.UtilityClasses;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Services;
using RalriBex.ViewModels.Cashier;
using Newtonsoft.Json;

namespace RalriBex.Views.Cashier
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BankListForWithdrawPopup : Rg.Plugins.Popup.Pages.PopupPage
    {
        /// <summary>
        /// Serves as the binding context, the holder of the list and the account lookup service,
        /// and is created fresh for each popup.
        /// </summary>
        CashierViewModel vm = new CashierViewModel();
        /// <summary>
        /// Points at the same collection as vm.WithdrawSavedBankList, so rows reset and searched
        /// here are the rows shown on screen.
        /// </summary>
        IEnumerable<CashierViewModel.AllBanks> BankListData;
        public event WithdrawBankMenuCommandDelegate WithdrawBankMenuCommand;
        public event DisableAcctNumFieldWithDrawDelegate DisableAcctNumFieldWithDraw;

        /// <summary>
        /// banks must enumerate objects exposing MyBankName and BankID; every row starts
        /// unselected.
        /// </summary>
        public BankListForWithdrawPopup(dynamic banks)
        {
            BindingContext = vm;
            InitializeComponent();
            ObservableCollection<CashierViewModel.AllBanks> lstData = new ObservableCollection<CashierViewModel.AllBanks>();
            // Each element is bound at run time, so an element lacking MyBankName or BankID throws
            // here, and nothing in the constructor catches it.
            foreach (dynamic bank in banks)
            {
                var item = new CashierViewModel.AllBanks()
                {
                    ImageOpacity1 = 1,
                    ImageOpacity2 = 0,
                    MyBankName = bank.MyBankName,
                    BankID = bank.BankID
                };
                lstData.Add(item);
            }
            vm.WithdrawSavedBankList = lstData;
            BankListData = vm.WithdrawSavedBankList;
            BankListView.ItemsSource = vm.WithdrawSavedBankList;
        }

        void BankItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                if (e.Item == null) return;
                BankListItemTapped(e.Item);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Cashier-BankItemTapped " + ex.Message.ToString());
            }
        }

        // To Single Item Enable with Image Opasity
        public async void BankListItemTapped(dynamic tappedBank)
        {
            try
            {
                // Clearing every row first keeps at most one row marked when a different bank is
                // tapped after an earlier one.
                foreach (var item in BankListData)
                {
                    item.ImageOpacity2 = 0;
                    item.ImageOpacity1 = 1;
                }
                // tappedBank is the same instance held in BankListData, so after the reset above only
                // the tapped bank has ImageOpacity2 = 1.
                tappedBank.ImageOpacity1 = 0;
                tappedBank.ImageOpacity2 = 1;
                List<string> ArrBank = new List<string>();
                // The break keeps only the first marked row, so ArrBank starts as exactly [name,
                // id].
                foreach (var item in BankListData.Where(x => x.ImageOpacity2 == 1))
                {
                    ArrBank.Add(item.MyBankName);
                    ArrBank.Add(item.BankID);
                    break;
                }

                // The response is a JSON-encoded string, so it is unwrapped to plain text. For
                // "X|Y" the split gives two parts and ArrBank grows to four entries. Any parts
                // after the second are ignored.
                string accountDetails = JsonConvert.DeserializeObject<string>(await vm.GetPlayerWithdrawAccountDetials(ArrBank[0]).ConfigureAwait(true));
                if (!string.IsNullOrWhiteSpace(accountDetails))
                {
                    string[] BnkDetails = accountDetails.Split('|');
                    // Without a '|' the list stays at two entries and the account-number field is
                    // not disabled.
                    if (BnkDetails.Length > 1)
                    {
                        ArrBank.Add(BnkDetails[0]);
                        ArrBank.Add(BnkDetails[1]);
                        DisableAcctNumFieldWithDraw?.Invoke();
                    }
                }
                if (ArrBank.Count > 0)
                {
                    // Subscribers get the list before the popup is popped. The stack check avoids
                    // popping when nothing is open.
                    WithdrawBankMenuCommand?.Invoke(ArrBank);
                    if (PopupNavigation.Instance.PopupStack.Count > 0)
                    {
                        await PopupNavigation.Instance.PopAsync(true);
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures in the lookup, parsing or handlers end up here. Because the method is
                // async void, callers cannot observe them.
                ModCommon.TraceLog("Error Cashier-BankListItemTapped " + ex.Message.ToString());
            }
        }

        private async void OnBtnClosePopup(object sender, EventArgs args)
        {
            try
            {
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    await PopupNavigation.Instance.PopAsync(true);
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Does not call the base implementation and always reports the back press as unhandled.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return false;
        }
    }
    /// <summary>
    /// Raised with the picked bank: [bank name, bank id] and, when the server knows the player's
    /// account there, [account number, account name].
    /// </summary>
    public delegate void WithdrawBankMenuCommandDelegate(List<string> bankDetails);
    /// <summary>Raised when the account number came from the server, so it is not typed.</summary>
    public delegate void DisableAcctNumFieldWithDrawDelegate();
}
