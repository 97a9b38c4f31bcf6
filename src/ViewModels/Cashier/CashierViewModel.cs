/*
 * Holds the cashier pages' bindable state for deposits, withdrawals, bank details, player
 * transfers, e-mail change and KYC, and sends each action to a named server API through Call. Call
 * turns every failed or unreadable reply into null or default. Every property assignment raises
 * PropertyChanged through Set, so the pages update as the methods write results back. A withdrawal
 * first goes through GetCashout, which checks the amount and wallet and passes the server's
 * conditions to the page via ShowWithdrawConfirmPopup. GetWithdrawOtpCode then opens the OTP panel
 * that fills WithdrawOTP, and SubmitCashout sends the amount, OTP, bank fields and document
 * together. Most requests identify the player by App.objMainUserViewModel's UserEmail and SkinID.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RalriBex.Models;
using RalriBex.UtilityClasses;
using RalriBex.WebCall;
using Xamarin.Forms;

namespace RalriBex.ViewModels.Cashier
{
    /// <summary>The cashier: deposit and withdraw in ETH or SOL, transfers, history, e-mail, bank details and KYC.</summary>
    public class CashierViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// The fallback text shown whenever a call returns nothing, or returns a reply without a
        /// Message.
        /// </summary>
        const string TryAgain = "Something went wrong, Please try again!!";
        string tabTitle;
        bool isEnablePage = true, isShowLoadrPage;
        string adminWalletID, adminSolWalletID, userWalletID, userSOLWalletID, depositNoteMsg, ethAmount, walletIDScanCodeURL, refrenceId, paymentGatewayType;
        bool isSelectedETHWallet, isSelectedSOLWallet, isEnableWalletAddTbox = true, isVerifiedWallet, isVisibleAmountpnl, isVisibleAdminWAddpnl;
        double usdtAmount;
        CryptoPrice objCryptoPrice = new CryptoPrice();
        double availableCredit, gasValuePrice;
        string withdrawAmount, withdrawMsg, withdrawOTP, password;
        bool isGetContinousGasPrise, isEnabledWithdrawtextbox = true, isAllowWithdraw = true, isShowWithdrawMsg, isShowOtpPanel, isPendingReqTransExists, isShowPendingWithdrawReqBtn;
        PlayerPendingTransactions objPendingWithdrawTrans;
        ObservableCollection<AllBanks> withdrawSavedBankList;
        object selectedBank;
        /// <summary>
        /// "Select Bank" and the masked number are placeholders. The ManageWithdrawBankDetails
        /// setter replaces SavedBankName when the player picks a bank.
        /// </summary>
        string savedBankName = "Select Bank", savedAccountNumber = "***************", withdrawAcctNo, bankAccountName, withdrawIFSCCode, bankDocPathName;
        bool isEnabledWithdrawAcctNo = true;
        /// <summary>
        /// The string converts implicitly to an ImageSource, so the bank-document slot starts
        /// showing the add-file image.
        /// </summary>
        ImageSource bankDocImg = "AddFiles.png";
        byte[] bankDocImageArray;
        string selectedBankName, bankName, accountName, accountNumber, ifscCode, branchName, userCity, accountType, showBankAddress;
        int bankIndex;
        List<string> manageWithdrawBankDetails;
        string opponentPlayerName, transferComments;
        double opponentPlayerChips;
        string oldEmailId, newEmailId;
        string panCardNumber, adharCardNumber, playerFirstName, playerLastName, kycNote = "Add a clear photo of your PAN card and of your Aadhar card, and your name as the documents show it.";
        byte[] kycDocumentArray1, kycDocumentArray2;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>Raised with the server's withdrawal conditions; the page asks the player to confirm them.</summary>
        public event Action<WithdrawConditionsData> ShowWithdrawConfirmPopup;

        #region Properties
        public string TabTitle { get => tabTitle; set => Set(ref tabTitle, value); }
        public bool IsEnablePage { get => isEnablePage; set => Set(ref isEnablePage, value); }
        /// <summary>
        /// Callers are expected to raise the loader before a call. GetCashout, GetWithdrawOtpCode
        /// and SubmitCashout clear it afterwards, and only SubmitKYCDocument sets it to true
        /// itself.
        /// </summary>
        public bool IsShowLoadrPage { get => isShowLoadrPage; set => Set(ref isShowLoadrPage, value); }

        // Deposit
        public string AdminWalletID { get => adminWalletID; set => Set(ref adminWalletID, value); }
        public string AdminSolWalletID { get => adminSolWalletID; set => Set(ref adminSolWalletID, value); }
        public string UserWalletID { get => userWalletID; set => Set(ref userWalletID, value); }
        public string UserSOLWalletID { get => userSOLWalletID; set => Set(ref userSOLWalletID, value); }
        public bool IsSelectedETHWallet { get => isSelectedETHWallet; set => Set(ref isSelectedETHWallet, value); }
        public bool IsSelectedSOLWallet { get => isSelectedSOLWallet; set => Set(ref isSelectedSOLWallet, value); }
        /// <summary>
        /// Starts editable. SaveWallet locks the address box once the server accepts an address.
        /// </summary>
        public bool IsEnableWalletAddTbox { get => isEnableWalletAddTbox; set => Set(ref isEnableWalletAddTbox, value); }
        public bool IsVerifiedWallet { get => isVerifiedWallet; set => Set(ref isVerifiedWallet, value); }
        public bool IsVisibleAmountpnl { get => isVisibleAmountpnl; set => Set(ref isVisibleAmountpnl, value); }
        public bool IsVisibleAdminWAddpnl { get => isVisibleAdminWAddpnl; set => Set(ref isVisibleAdminWAddpnl, value); }
        public string DepositNoteMsg { get => depositNoteMsg; set => Set(ref depositNoteMsg, value); }
        public string EthAmount { get => ethAmount; set => Set(ref ethAmount, value); }
        public double USDTAmount { get => usdtAmount; set => Set(ref usdtAmount, value); }
        public CryptoPrice ObjCryptoPrice { get => objCryptoPrice; set => Set(ref objCryptoPrice, value); }
        public string WalletIDScanCodeURL { get => walletIDScanCodeURL; set => Set(ref walletIDScanCodeURL, value); }
        public string RefrenceId { get => refrenceId; set => Set(ref refrenceId, value); }
        public string PaymentGatewayType { get => paymentGatewayType; set => Set(ref paymentGatewayType, value); }

        // Withdraw
        public double AvailableCredit { get => availableCredit; set => Set(ref availableCredit, value); }
        public string WithdrawAmount { get => withdrawAmount; set => Set(ref withdrawAmount, value); }
        public double GasValuePrice { get => gasValuePrice; set => Set(ref gasValuePrice, value); }
        public bool ISGetContinousGasPrise { get => isGetContinousGasPrise; set => Set(ref isGetContinousGasPrise, value); }
        public bool IsEnabledWithdrawtextbox { get => isEnabledWithdrawtextbox; set => Set(ref isEnabledWithdrawtextbox, value); }
        public bool IsAllowWithdraw { get => isAllowWithdraw; set => Set(ref isAllowWithdraw, value); }
        public string WithdrawMsg { get => withdrawMsg; set => Set(ref withdrawMsg, value); }
        public bool IsShowWithdrawMsg { get => isShowWithdrawMsg; set => Set(ref isShowWithdrawMsg, value); }
        public bool IsShowOtpPanel { get => isShowOtpPanel; set => Set(ref isShowOtpPanel, value); }
        public string WithdrawOTP { get => withdrawOTP; set => Set(ref withdrawOTP, value); }
        public string Password { get => password; set => Set(ref password, value); }
        public bool IsPendingReqTransExists { get => isPendingReqTransExists; set => Set(ref isPendingReqTransExists, value); }
        public bool IsShowPendingWithdrawReqBtn { get => isShowPendingWithdrawReqBtn; set => Set(ref isShowPendingWithdrawReqBtn, value); }
        public PlayerPendingTransactions ObjPendingWithdrawTrans { get => objPendingWithdrawTrans; set => Set(ref objPendingWithdrawTrans, value); }

        // Withdrawal bank account and its proof document
        public ObservableCollection<AllBanks> WithdrawSavedBankList { get => withdrawSavedBankList; set => Set(ref withdrawSavedBankList, value); }
        public object SelectedBank { get => selectedBank; set => Set(ref selectedBank, value); }
        public string SavedBankName { get => savedBankName; set => Set(ref savedBankName, value); }
        public string SavedAccountNumber { get => savedAccountNumber; set => Set(ref savedAccountNumber, value); }
        public string WithdrawAcctNo { get => withdrawAcctNo; set => Set(ref withdrawAcctNo, value); }
        public bool IsEnabledWithdrawAcctNo { get => isEnabledWithdrawAcctNo; set => Set(ref isEnabledWithdrawAcctNo, value); }
        public string BankAccountName { get => bankAccountName; set => Set(ref bankAccountName, value); }
        public string WithdrawIFSCCode { get => withdrawIFSCCode; set => Set(ref withdrawIFSCCode, value); }
        public ImageSource BankDocImg { get => bankDocImg; set => Set(ref bankDocImg, value); }
        public string BankDocPathName { get => bankDocPathName; set => Set(ref bankDocPathName, value); }
        public byte[] BankDocImageArray { get => bankDocImageArray; set => Set(ref bankDocImageArray, value); }

        // Saved bank account
        public string SelectedBankName { get => selectedBankName; set => Set(ref selectedBankName, value); }
        public int BankIndex { get => bankIndex; set => Set(ref bankIndex, value); }
        public string BankName { get => bankName; set => Set(ref bankName, value); }
        public string AccountName { get => accountName; set => Set(ref accountName, value); }
        public string AccountNumber { get => accountNumber; set => Set(ref accountNumber, value); }
        public string IFSCCode { get => ifscCode; set => Set(ref ifscCode, value); }
        public string BranchName { get => branchName; set => Set(ref branchName, value); }
        public string UserCity { get => userCity; set => Set(ref userCity, value); }
        public string AccountType { get => accountType; set => Set(ref accountType, value); }
        public string ShowBankAddress { get => showBankAddress; set => Set(ref showBankAddress, value); }

        /// <summary>
        /// The bank picked in BankListForWithdrawPopup: [bank name, bank id] and, when the server
        /// knows the player's account there, [account number, account name].
        /// </summary>
        public List<string> ManageWithdrawBankDetails
        {
            get => manageWithdrawBankDetails;
            set
            {
                // Stores the list and notifies first, so the bound list is current before the
                // dependent fields below change. The value must be non-null with at least one
                // element, because index 0 is read straight away.
                Set(ref manageWithdrawBankDetails, value);
                SavedBankName = value[0];
                // A four-item value such as ["Bank A","7","12345","A Name"] fills the account
                // number and account name from indices 2 and 3. Two or three items take the else
                // branch.
                if (value.Count > 3)
                {
                    WithdrawAcctNo = value[2];
                    BankAccountName = value[3];
                }
                else
                {
                    // Clears any account details left from a previously picked bank and unlocks
                    // the account-number entry so it can be typed. The if branch leaves that lock
                    // as it was.
                    WithdrawAcctNo = "";
                    BankAccountName = "";
                    IsEnabledWithdrawAcctNo = true;
                }
            }
        }

        // Player-to-player transfer
        public string OpponentPlayerName { get => opponentPlayerName; set => Set(ref opponentPlayerName, value); }
        public double OpponentPlayerChips { get => opponentPlayerChips; set => Set(ref opponentPlayerChips, value); }
        public string TransferComments { get => transferComments; set => Set(ref transferComments, value); }

        // E-mail
        public string OldEmailId { get => oldEmailId; set => Set(ref oldEmailId, value); }
        public string NewEmailId { get => newEmailId; set => Set(ref newEmailId, value); }

        // KYC
        public string PANCardNumber { get => panCardNumber; set => Set(ref panCardNumber, value); }
        public string AdharCardNumber { get => adharCardNumber; set => Set(ref adharCardNumber, value); }
        public string PlayerFirstName { get => playerFirstName; set => Set(ref playerFirstName, value); }
        public string PlayerLastName { get => playerLastName; set => Set(ref playerLastName, value); }
        public byte[] KYCDocumentArray1 { get => kycDocumentArray1; set => Set(ref kycDocumentArray1, value); }
        public byte[] KYCDocumentArray2 { get => kycDocumentArray2; set => Set(ref kycDocumentArray2, value); }
        public string KYCNote { get => kycNote; set => Set(ref kycNote, value); }
        #endregion

        #region Deposit
        public async Task GetEthirumPrice()
        {
            // When the call fails, Call returns null and the previous price is kept. Because the
            // field starts as a new CryptoPrice, these two methods never leave it null.
            ObjCryptoPrice = await Call<CryptoPrice>("GetEthirumPrice", new { }) ?? ObjCryptoPrice;
        }

        /// <summary>
        /// The ETH and SOL prices share ObjCryptoPrice, so whichever call finishes last is what the
        /// page shows.
        /// </summary>
        public async Task GetSolanaPrice()
        {
            ObjCryptoPrice = await Call<CryptoPrice>("GetSolanaPrice", new { }) ?? ObjCryptoPrice;
        }

        /// <summary>An Ethereum address: "0x" and 40 hexadecimal digits.</summary>
        public bool IsEthereumAddressValid(string address)
        {
            // Anchored at both ends, so the whole string must match. "0x" plus 40 hex digits
            // passes, and 39 or 41 digits fail. A null address returns false without running the
            // regex.
            return address != null && Regex.IsMatch(address, "^0x[0-9a-fA-F]{40}$");
        }

        /// <summary>A Solana address: 32 to 44 base-58 characters (no 0, O, I or l).</summary>
        public bool IsSolanaAddressValid(string address)
        {
            return address != null && Regex.IsMatch(address, "^[1-9A-HJ-NP-Za-km-z]{32,44}$");
        }

        public Task GetSaveMyWalletAddress()
        {
            // The lambda writes the address into the shared profile only after the server reports
            // success.
            return SaveWallet("GetSaveMyWalletAddress", UserWalletID, id => App.objMainUserViewModel.UserWalletID = id);
        }

        public Task GetSaveMySOLWalletAddress()
        {
            return SaveWallet("GetSaveMySOLWalletAddress", UserSOLWalletID, id => App.objMainUserViewModel.UserSOLWalletID = id);
        }

        /// <summary>Saves the address to the profile; once saved it is locked and the amount panel opens.</summary>
        async Task SaveWallet(string apiName, string walletID, Action<string> storeInProfile)
        {
            // Sends the address exactly as it is in the textbox.
            CashierReply reply = await Call<CashierReply>(apiName, new { App.objMainUserViewModel.UserEmail, App.objMainUserViewModel.SkinID, WalletID = walletID });
            // A failed call gives a null reply, so nothing is locked and the amount panel stays as
            // it was.
            if (reply?.Status == "Success")
            {
                storeInProfile(walletID);
                IsVisibleAmountpnl = true;
                IsEnableWalletAddTbox = false;
                IsVisibleAdminWAddpnl = false;
                IsVerifiedWallet = true;
            }
            // The toast shows in both outcomes, with the server's message when there is one.
            CustomToast.ShortMessage(reply?.Message ?? TryAgain);
        }

        /// <summary>A new reference for the player's next deposit.</summary>
        public async Task GetRefrenceId()
        {
            // The reply is read by key. If RefrenceId is missing, the indexer gives null and the
            // cast leaves RefrenceId null.
            JObject reply = await Call<JObject>("GetRefrenceId", new { App.objMainUserViewModel.UserEmail, App.objMainUserViewModel.SkinID });
            if (reply != null)
                RefrenceId = (string)reply["RefrenceId"];
        }
        #endregion

        #region Withdraw
        public async Task GetGasValuePrice()
        {
            // A failed call leaves the previous gas price in place.
            GasPriceData gas = await Call<GasPriceData>("GetGasValuePrice", new { });
            if (gas != null)
                GasValuePrice = gas.GasPrice;
        }

        public Task GetCashoutETH()
        {
            // Validity is worked out here for the right chain and passed in, so GetCashout stays
            // chain-agnostic.
            return GetCashout("GetCashoutETH", UserWalletID, IsEthereumAddressValid(UserWalletID));
        }

        public Task GetCashoutSOL()
        {
            return GetCashout("GetCashoutSOL", UserSOLWalletID, IsSolanaAddressValid(UserSOLWalletID));
        }

        /// <summary>Asks the server what the withdrawal would pay out and hands that to the confirmation.</summary>
        async Task GetCashout(string apiName, string walletID, bool isWalletValid)
        {
            try
            {
                // Hides any earlier message before the new checks run, so a stale error does not
                // stay on screen.
                IsShowWithdrawMsg = false;
                double amount;
                // Parsing uses the current culture. "", "abc", "0" and "-5" are all rejected,
                // while "0.5" passes. The amount is checked before the wallet.
                if (!double.TryParse(WithdrawAmount, out amount) || amount <= 0)
                {
                    ShowWithdrawMsg("Please Enter Valid Withdraw Amount");
                    return;
                }
                if (!isWalletValid)
                {
                    ShowWithdrawMsg("Please save your wallet address on the deposit tab first.");
                    return;
                }
                // Sends WithdrawAmount as the raw string, not the parsed double.
                WithdrawConditionsData conditions = await Call<WithdrawConditionsData>(apiName, new { App.objMainUserViewModel.UserEmail, App.objMainUserViewModel.SkinID, Amount = WithdrawAmount, WalletID = walletID });
                if (conditions == null)
                {
                    ShowWithdrawMsg(TryAgain);
                    return;
                }
                // The page receives the conditions only if it has subscribed. Nothing else here
                // acts on them.
                ShowWithdrawConfirmPopup?.Invoke(conditions);
            }
            finally
            {
                // The finally block clears the loader on every path, including the three early
                // returns.
                IsShowLoadrPage = false;
            }
        }

        void ShowWithdrawMsg(string message)
        {
            WithdrawMsg = message;
            IsShowWithdrawMsg = true;
        }

        /// <summary>Sends the player a one-time code for the withdrawal; the OTP panel then takes it.</summary>
        public async Task GetWithdrawOtpCode()
        {
            CashierReply reply = await Call<CashierReply>("GetWithdrawOtpCode", new { App.objMainUserViewModel.UserEmail, App.objMainUserViewModel.SkinID });
            // Clears the loader before the reply is inspected, so it also clears on failure.
            IsShowLoadrPage = false;
            if (reply?.Status == "Success")
                IsShowOtpPanel = true;
            CustomToast.ShortMessage(reply?.Message ?? TryAgain);
        }

        public Task GetSubmitCashoutETH()
        {
            return SubmitCashout("GetSubmitCashoutETH", UserWalletID);
        }

        public Task GetSubmitCashoutSOL()
        {
            return SubmitCashout("GetSubmitCashoutSOL", UserSOLWalletID);
        }

        /// <summary>Places the withdrawal; on success the form is cleared and the balance asked for again.</summary>
        async Task SubmitCashout(string apiName, string walletID)
        {
            // The bank fields and document bytes are sent on both chains, together with the OTP
            // the player typed.
            CashierReply reply = await Call<CashierReply>(apiName, new { App.objMainUserViewModel.UserEmail, App.objMainUserViewModel.SkinID, Amount = WithdrawAmount, WalletID = walletID, OTP = WithdrawOTP, IPAddress = ModCommon.MyIPAddress,
                SavedBankName, WithdrawAcctNo, BankAccountName, WithdrawIFSCCode, BankDocument = BankDocImageArray });
            IsShowLoadrPage = false;
            if (reply?.Status == "Success")
            {
                // Amount and OTP are cleared only on success, so a failed submit keeps them for
                // another try.
                WithdrawAmount = "";
                WithdrawOTP = "";
                IsShowOtpPanel = false;
                // Asks the socket server for fresh credit info. The balance itself is not updated
                // in this method.
                App.objMainUserViewModel.objAsyncSocketClient.SendCommand.Execute("CREDITINFO\n");
            }
            CustomToast.LongMessage(reply?.Message ?? TryAgain);
        }

        public async Task GetPendingWithdrawRequest()
        {
            PlayerPendingTransactions pending = await Call<PlayerPendingTransactions>("GetPendingWithdrawRequest", new { App.objMainUserViewModel.UserEmail, App.objMainUserViewModel.SkinID });
            // On failure pending is null, so the flag below becomes false and the stored request
            // is cleared.
            ObjPendingWithdrawTrans = pending;
            IsPendingReqTransExists = pending?.ObjPendingTransactions != null && pending.ObjPendingTransactions.Count > 0;
        }

        /// <summary>The player's saved bank accounts, offered by BankListForWithdrawPopup.</summary>
        public async Task GetWithdrawSavedBankList()
        {
            List<AllBanks> banks = await Call<List<AllBanks>>("GetWithdrawSavedBankList", new { App.objMainUserViewModel.UserEmail, App.objMainUserViewModel.SkinID });
            // Never null: a failed call gives an empty collection.
            WithdrawSavedBankList = new ObservableCollection<AllBanks>(banks ?? new List<AllBanks>());
        }

        /// <summary>The player's account at that bank as a JSON string "account number|account name" ("" when unknown).</summary>
        public Task<string> GetPlayerWithdrawAccountDetials(string bankName)
        {
            // Returns the raw response directly, without Call's JSON parsing or its catch.
            return WebServiceCall.GetDataFromAPI("GetPlayerWithdrawAccountDetials", new { App.objMainUserViewModel.UserEmail, App.objMainUserViewModel.SkinID, BankName = bankName });
        }
        #endregion

        #region Transfer, history, e-mail, KYC
        public async Task<BankTransaction> SubmitPlayerToPlayerTransfer()
        {
            BankTransaction result = await Call<BankTransaction>("SubmitPlayerToPlayerTransfer", new { App.objMainUserViewModel.UserEmail, App.objMainUserViewModel.SkinID, ToPlayer = OpponentPlayerName, Chips = OpponentPlayerChips, Comments = TransferComments });
            // A failed call becomes a BankTransaction whose STATUS holds the TryAgain text, so
            // callers can show STATUS either way.
            if (result == null)
                return new BankTransaction { STATUS = TryAgain, REFERENCE = "" };
            // This endpoint's success value is "Successfull", not the "Success" that the
            // CashierReply checks compare with. Only an exact match triggers the credit refresh.
            if (result.STATUS == "Successfull")
                App.objMainUserViewModel.objAsyncSocketClient.SendCommand.Execute("CREDITINFO\n");
            return result;
        }

        /// <summary>The player's transactions, newest first as the server sends them; null when there are none.</summary>
        public async Task<List<TransHistory>> ShowTransactionHistory()
        {
            List<TransHistory> rows = await Call<List<TransHistory>>("ShowTransactionHistory", new { App.objMainUserViewModel.UserEmail, App.objMainUserViewModel.SkinID });
            // Both a failed call and an empty list come back as null, so callers need only a null
            // test.
            return rows != null && rows.Count > 0 ? rows : null;
        }

        public async Task ChangeEmailAddress()
        {
            // Identifies the account by OldEmailId from the form, not by the profile's UserEmail.
            CashierReply reply = await Call<CashierReply>("ChangeEmailAddress", new { App.objMainUserViewModel.SkinID, OldEmailId, NewEmailId });
            if (reply?.Status == "Success")
            {
                // On success the profile takes the new address, which also becomes the form's old
                // address, and the new-address box is emptied.
                App.objMainUserViewModel.UserEmail = NewEmailId;
                OldEmailId = NewEmailId;
                NewEmailId = "";
            }
            CustomToast.ShortMessage(reply?.Message ?? TryAgain);
        }

        /// <summary>Sends both documents and the four fields; true once the server has them.</summary>
        public async Task<bool> SubmitKYCDocument()
        {
            // Unlike the other methods, this one raises the loader itself.
            IsShowLoadrPage = true;
            CashierReply reply = await Call<CashierReply>("SubmitKYCDocument", new
            {
                App.objMainUserViewModel.UserEmail,
                App.objMainUserViewModel.SkinID,
                PANCardNumber,
                AdharCardNumber,
                PlayerFirstName,
                PlayerLastName,
                Document1 = KYCDocumentArray1,
                Document2 = KYCDocumentArray2
            });
            IsShowLoadrPage = false;
            CustomToast.ShortMessage(reply?.Message ?? TryAgain);
            // False for a failed call as well as for any status other than "Success".
            return reply?.Status == "Success";
        }
        #endregion

        /// <summary>Calls the API and reads its answer; default when the call fails or the answer does not fit.</summary>
        static async Task<T> Call<T>(string apiName, object filter)
        {
            try
            {
                string response = await WebServiceCall.GetDataFromAPI(apiName, filter);
                // A null response skips parsing. A reply that does not fit T throws inside the
                // try, and both cases end in default(T): null for classes, zero or false for value
                // types.
                return response == null ? default(T) : JsonConvert.DeserializeObject<T>(response);
            }
            catch (Exception ex)
            {
                // The log names the API, so a failure can be traced to its endpoint.
                ModCommon.TraceLog("Error CashierViewModel-" + apiName + " " + ex.Message);
                return default(T);
            }
        }

        void Set<T>(ref T field, T value, [CallerMemberName] string name = null)
        {
            // No equality check, so every assignment raises PropertyChanged, even when the value
            // has not changed.
            field = value;
            // CallerMemberName fills in the calling property's name, so Set must be called
            // directly from that property's setter for the right name to be raised.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        /// <summary>A saved bank account as BankListForWithdrawPopup lists it; the two opacities show its radio button.</summary>
        public class AllBanks : INotifyPropertyChanged
        {
            /// <summary>
            /// Only the two opacities raise change notifications. MyBankName and BankID are plain
            /// auto-properties that do not.
            /// </summary>
            double imageOpacity1, imageOpacity2;

            public event PropertyChangedEventHandler PropertyChanged;

            public string MyBankName { get; set; }
            public string BankID { get; set; }
            public double ImageOpacity1 { get => imageOpacity1; set { imageOpacity1 = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ImageOpacity1))); } }
            public double ImageOpacity2 { get => imageOpacity2; set { imageOpacity2 = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ImageOpacity2))); } }
        }
    }
}
