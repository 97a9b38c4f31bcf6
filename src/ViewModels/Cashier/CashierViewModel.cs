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
        const string TryAgain = "Something went wrong, Please try again!!";
        readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>Raised with the server's withdrawal conditions; the page asks the player to confirm them.</summary>
        public event Action<WithdrawConditionsData> ShowWithdrawConfirmPopup;

        #region Properties
        public string TabTitle { get => Get<string>(); set => Set(value); }
        public bool IsEnablePage { get => Get(true); set => Set(value); }
        public bool IsShowLoadrPage { get => Get<bool>(); set => Set(value); }

        // Deposit
        public string AdminWalletID { get => Get<string>(); set => Set(value); }
        public string AdminSolWalletID { get => Get<string>(); set => Set(value); }
        public string UserWalletID { get => Get<string>(); set => Set(value); }
        public string UserSOLWalletID { get => Get<string>(); set => Set(value); }
        public bool IsSelectedETHWallet { get => Get<bool>(); set => Set(value); }
        public bool IsSelectedSOLWallet { get => Get<bool>(); set => Set(value); }
        public bool IsEnableWalletAddTbox { get => Get(true); set => Set(value); }
        public bool IsVerifiedWallet { get => Get<bool>(); set => Set(value); }
        public bool IsVisibleAmountpnl { get => Get<bool>(); set => Set(value); }
        public bool IsVisibleAdminWAddpnl { get => Get<bool>(); set => Set(value); }
        public string DepositNoteMsg { get => Get<string>(); set => Set(value); }
        public string EthAmount { get => Get<string>(); set => Set(value); }
        public double USDTAmount { get => Get<double>(); set => Set(value); }
        public CryptoPrice ObjCryptoPrice { get => Get(new CryptoPrice()); set => Set(value); }
        public string WalletIDScanCodeURL { get => Get<string>(); set => Set(value); }
        public string RefrenceId { get => Get<string>(); set => Set(value); }
        public string PaymentGatewayType { get => Get<string>(); set => Set(value); }

        // Withdraw
        public double AvailableCredit { get => Get<double>(); set => Set(value); }
        public string WithdrawAmount { get => Get<string>(); set => Set(value); }
        public double GasValuePrice { get => Get<double>(); set => Set(value); }
        public bool ISGetContinousGasPrise { get => Get<bool>(); set => Set(value); }
        public bool IsEnabledWithdrawtextbox { get => Get(true); set => Set(value); }
        public bool IsAllowWithdraw { get => Get(true); set => Set(value); }
        public string WithdrawMsg { get => Get<string>(); set => Set(value); }
        public bool IsShowWithdrawMsg { get => Get<bool>(); set => Set(value); }
        public bool IsShowOtpPanel { get => Get<bool>(); set => Set(value); }
        public string WithdrawOTP { get => Get<string>(); set => Set(value); }
        public string Password { get => Get<string>(); set => Set(value); }
        public bool IsPendingReqTransExists { get => Get<bool>(); set => Set(value); }
        public bool IsShowPendingWithdrawReqBtn { get => Get<bool>(); set => Set(value); }
        public PlayerPendingTransactions ObjPendingWithdrawTrans { get => Get<PlayerPendingTransactions>(); set => Set(value); }

        // Withdrawal bank account and its proof document
        public ObservableCollection<AllBanks> WithdrawSavedBankList { get => Get<ObservableCollection<AllBanks>>(); set => Set(value); }
        public object SelectedBank { get => Get<object>(); set => Set(value); }
        public string SavedBankName { get => Get("Select Bank"); set => Set(value); }
        public string SavedAccountNumber { get => Get("***************"); set => Set(value); }
        public string WithdrawAcctNo { get => Get<string>(); set => Set(value); }
        public bool IsEnabledWithdrawAcctNo { get => Get(true); set => Set(value); }
        public string BankAccountName { get => Get<string>(); set => Set(value); }
        public string WithdrawIFSCCode { get => Get<string>(); set => Set(value); }
        public ImageSource BankDocImg { get => Get<ImageSource>("AddFiles.png"); set => Set(value); }
        public string BankDocPathName { get => Get<string>(); set => Set(value); }
        public byte[] BankDocImageArray { get => Get<byte[]>(); set => Set(value); }

        // Saved bank account
        public string SelectedBankName { get => Get<string>(); set => Set(value); }
        public int BankIndex { get => Get<int>(); set => Set(value); }
        public string BankName { get => Get<string>(); set => Set(value); }
        public string AccountName { get => Get<string>(); set => Set(value); }
        public string AccountNumber { get => Get<string>(); set => Set(value); }
        public string IFSCCode { get => Get<string>(); set => Set(value); }
        public string BranchName { get => Get<string>(); set => Set(value); }
        public string UserCity { get => Get<string>(); set => Set(value); }
        public string AccountType { get => Get<string>(); set => Set(value); }
        public string ShowBankAddress { get => Get<string>(); set => Set(value); }

        /// <summary>
        /// The bank picked in BankListForWithdrawPopup: [bank name, bank id] and, when the server
        /// knows the player's account there, [account number, account name].
        /// </summary>
        public List<string> ManageWithdrawBankDetails
        {
            get => Get<List<string>>();
            set
            {
                Set(value);
                SavedBankName = value[0];
                if (value.Count > 3)
                {
                    WithdrawAcctNo = value[2];
                    BankAccountName = value[3];
                }
                else
                {
                    WithdrawAcctNo = "";
                    BankAccountName = "";
                    IsEnabledWithdrawAcctNo = true;
                }
            }
        }

        // Player-to-player transfer
        public string OpponentPlayerName { get => Get<string>(); set => Set(value); }
        public double OpponentPlayerChips { get => Get<double>(); set => Set(value); }
        public string TransferComments { get => Get<string>(); set => Set(value); }

        // E-mail
        public string OldEmailId { get => Get<string>(); set => Set(value); }
        public string NewEmailId { get => Get<string>(); set => Set(value); }

        // KYC
        public string PANCardNumber { get => Get<string>(); set => Set(value); }
        public string AdharCardNumber { get => Get<string>(); set => Set(value); }
        public string PlayerFirstName { get => Get<string>(); set => Set(value); }
        public string PlayerLastName { get => Get<string>(); set => Set(value); }
        public byte[] KYCDocumentArray1 { get => Get<byte[]>(); set => Set(value); }
        public byte[] KYCDocumentArray2 { get => Get<byte[]>(); set => Set(value); }
        public string KYCNote { get => Get("Add a clear photo of your PAN card and of your Aadhar card, and your name as the documents show it."); set => Set(value); }
        #endregion

        #region Deposit
        public async Task GetEthirumPrice()
        {
            ObjCryptoPrice = await Call<CryptoPrice>("GetEthirumPrice", new { }) ?? ObjCryptoPrice;
        }

        public async Task GetSolanaPrice()
        {
            ObjCryptoPrice = await Call<CryptoPrice>("GetSolanaPrice", new { }) ?? ObjCryptoPrice;
        }

        /// <summary>An Ethereum address: "0x" and 40 hexadecimal digits.</summary>
        public bool IsEthereumAddressValid(string address)
        {
            return address != null && Regex.IsMatch(address, "^0x[0-9a-fA-F]{40}$");
        }

        /// <summary>A Solana address: 32 to 44 base-58 characters (no 0, O, I or l).</summary>
        public bool IsSolanaAddressValid(string address)
        {
            return address != null && Regex.IsMatch(address, "^[1-9A-HJ-NP-Za-km-z]{32,44}$");
        }

        public Task GetSaveMyWalletAddress()
        {
            return SaveWallet("GetSaveMyWalletAddress", UserWalletID, id => App.objMainUserViewModel.UserWalletID = id);
        }

        public Task GetSaveMySOLWalletAddress()
        {
            return SaveWallet("GetSaveMySOLWalletAddress", UserSOLWalletID, id => App.objMainUserViewModel.UserSOLWalletID = id);
        }

        /// <summary>Saves the address to the profile; once saved it is locked and the amount panel opens.</summary>
        async Task SaveWallet(string apiName, string walletID, Action<string> storeInProfile)
        {
            CashierReply reply = await Call<CashierReply>(apiName, new { App.objMainUserViewModel.UserEmail, App.objMainUserViewModel.SkinID, WalletID = walletID });
            if (reply?.Status == "Success")
            {
                storeInProfile(walletID);
                IsVisibleAmountpnl = true;
                IsEnableWalletAddTbox = false;
                IsVisibleAdminWAddpnl = false;
                IsVerifiedWallet = true;
            }
            CustomToast.ShortMessage(reply?.Message ?? TryAgain);
        }

        /// <summary>A new reference for the player's next deposit.</summary>
        public async Task GetRefrenceId()
        {
            JObject reply = await Call<JObject>("GetRefrenceId", new { App.objMainUserViewModel.UserEmail, App.objMainUserViewModel.SkinID });
            if (reply != null)
                RefrenceId = (string)reply["RefrenceId"];
        }
        #endregion

        #region Withdraw
        public async Task GetGasValuePrice()
        {
            GasPriceData gas = await Call<GasPriceData>("GetGasValuePrice", new { });
            if (gas != null)
                GasValuePrice = gas.GasPrice;
        }

        public Task GetCashoutETH()
        {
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
                IsShowWithdrawMsg = false;
                double amount;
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
                WithdrawConditionsData conditions = await Call<WithdrawConditionsData>(apiName, new { App.objMainUserViewModel.UserEmail, App.objMainUserViewModel.SkinID, Amount = WithdrawAmount, WalletID = walletID });
                if (conditions == null)
                {
                    ShowWithdrawMsg(TryAgain);
                    return;
                }
                ShowWithdrawConfirmPopup?.Invoke(conditions);
            }
            finally
            {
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
            CashierReply reply = await Call<CashierReply>(apiName, new { App.objMainUserViewModel.UserEmail, App.objMainUserViewModel.SkinID, Amount = WithdrawAmount, WalletID = walletID, OTP = WithdrawOTP, IPAddress = ModCommon.MyIPAddress,
                SavedBankName, WithdrawAcctNo, BankAccountName, WithdrawIFSCCode, BankDocument = BankDocImageArray });
            IsShowLoadrPage = false;
            if (reply?.Status == "Success")
            {
                WithdrawAmount = "";
                WithdrawOTP = "";
                IsShowOtpPanel = false;
                App.objMainUserViewModel.objAsyncSocketClient.SendCommand.Execute("CREDITINFO\n");
            }
            CustomToast.LongMessage(reply?.Message ?? TryAgain);
        }

        public async Task GetPendingWithdrawRequest()
        {
            PlayerPendingTransactions pending = await Call<PlayerPendingTransactions>("GetPendingWithdrawRequest", new { App.objMainUserViewModel.UserEmail, App.objMainUserViewModel.SkinID });
            ObjPendingWithdrawTrans = pending;
            IsPendingReqTransExists = pending?.ObjPendingTransactions != null && pending.ObjPendingTransactions.Count > 0;
        }

        /// <summary>The player's saved bank accounts, offered by BankListForWithdrawPopup.</summary>
        public async Task GetWithdrawSavedBankList()
        {
            List<AllBanks> banks = await Call<List<AllBanks>>("GetWithdrawSavedBankList", new { App.objMainUserViewModel.UserEmail, App.objMainUserViewModel.SkinID });
            WithdrawSavedBankList = new ObservableCollection<AllBanks>(banks ?? new List<AllBanks>());
        }

        /// <summary>The player's account at that bank as a JSON string "account number|account name" ("" when unknown).</summary>
        public Task<string> GetPlayerWithdrawAccountDetials(string bankName)
        {
            return WebServiceCall.GetDataFromAPI("GetPlayerWithdrawAccountDetials", new { App.objMainUserViewModel.UserEmail, App.objMainUserViewModel.SkinID, BankName = bankName });
        }
        #endregion

        #region Transfer, history, e-mail, KYC
        public async Task<BankTransaction> SubmitPlayerToPlayerTransfer()
        {
            BankTransaction result = await Call<BankTransaction>("SubmitPlayerToPlayerTransfer", new { App.objMainUserViewModel.UserEmail, App.objMainUserViewModel.SkinID, ToPlayer = OpponentPlayerName, Chips = OpponentPlayerChips, Comments = TransferComments });
            if (result == null)
                return new BankTransaction { STATUS = TryAgain, REFERENCE = "" };
            if (result.STATUS == "Successfull")
                App.objMainUserViewModel.objAsyncSocketClient.SendCommand.Execute("CREDITINFO\n");
            return result;
        }

        /// <summary>The player's transactions, newest first as the server sends them; null when there are none.</summary>
        public async Task<List<TransHistory>> ShowTransactionHistory()
        {
            List<TransHistory> rows = await Call<List<TransHistory>>("ShowTransactionHistory", new { App.objMainUserViewModel.UserEmail, App.objMainUserViewModel.SkinID });
            return rows != null && rows.Count > 0 ? rows : null;
        }

        public async Task ChangeEmailAddress()
        {
            CashierReply reply = await Call<CashierReply>("ChangeEmailAddress", new { App.objMainUserViewModel.SkinID, OldEmailId, NewEmailId });
            if (reply?.Status == "Success")
            {
                App.objMainUserViewModel.UserEmail = NewEmailId;
                OldEmailId = NewEmailId;
                NewEmailId = "";
            }
            CustomToast.ShortMessage(reply?.Message ?? TryAgain);
        }

        /// <summary>Sends both documents and the four fields; true once the server has them.</summary>
        public async Task<bool> SubmitKYCDocument()
        {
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
            return reply?.Status == "Success";
        }
        #endregion

        /// <summary>Calls the API and reads its answer; default when the call fails or the answer does not fit.</summary>
        static async Task<T> Call<T>(string apiName, object filter)
        {
            try
            {
                string response = await WebServiceCall.GetDataFromAPI(apiName, filter);
                return response == null ? default(T) : JsonConvert.DeserializeObject<T>(response);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CashierViewModel-" + apiName + " " + ex.Message);
                return default(T);
            }
        }

        T Get<T>(T defaultValue = default(T), [CallerMemberName] string name = null)
        {
            object value;
            return values.TryGetValue(name, out value) ? (T)value : defaultValue;
        }

        void Set<T>(T value, [CallerMemberName] string name = null)
        {
            values[name] = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        /// <summary>A saved bank account as BankListForWithdrawPopup lists it; the two opacities show its radio button.</summary>
        public class AllBanks : INotifyPropertyChanged
        {
            double imageOpacity1, imageOpacity2;

            public event PropertyChangedEventHandler PropertyChanged;

            public string MyBankName { get; set; }
            public string BankID { get; set; }
            public double ImageOpacity1 { get => imageOpacity1; set { imageOpacity1 = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ImageOpacity1))); } }
            public double ImageOpacity2 { get => imageOpacity2; set { imageOpacity2 = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ImageOpacity2))); } }
        }
    }
}
