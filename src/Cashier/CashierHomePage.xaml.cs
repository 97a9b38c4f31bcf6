/*
 * Code-behind for a modal cashier page with six tabs: deposit, withdraw, player-to-player
 * transfer, history, dashboard and change email. One CashierViewModel is the BindingContext, and
 * every handler works by setting its flags and awaiting its requests. SetTabs switches tabs: it
 * hides every tab, shows one, and disables the page while it does so. Deposit runs in this order:
 * pick ETH or SOL, check or save the wallet address, enter an amount, then see its USDT value and
 * the admin address QR. Withdraw runs a cashout request, then a confirm popup raised by the view
 * model's event, then an OTP request and finally OnSubmitWithdrawOtp; choosing ETH also starts a
 * gas-price timer.
 */
using RalriBex.Models;
using RalriBex.UtilityClasses;
using RalriBex.ViewModels.Cashier;
using RalriBex.Views.ActionButton;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using TouchEffect.EventArgs;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalriBex.Views.Cashier
{
    public partial class CashierHomePage : ContentPage
    {
        /// <summary>
        /// The single view model behind every tab; the constructor binds it, the KYC popup receives
        /// it, and all handlers read and write its properties.
        /// </summary>
        CashierViewModel vm = new CashierViewModel();
        // The network picked on the deposit tab, for the messages: "ETH" or "SOL".
        string Wallettype;
        // A bank document may be up to two of these (see IsFileSizeAllowed).
        const double MaxLength = 1024 * 1024;
        /// <summary>
        /// The list last fetched by the HISTORY tab, also used as the ItemsSource of
        /// HistoryListCollectionView.
        /// </summary>
        List<TransHistory> _TransHistoryListForDeposit;
        string BindEmailFromTab;
        /// <summary>
        /// Kept after it is pushed so that its IsPageOpen flag can stop a second tap from opening
        /// another cancel popup.
        /// </summary>
        CancelWithdrawRequest ObjCancelWithdrawRequest;
        /// <summary>
        /// Kept for the same reason: while IsPageOpen is true, a repeated ShowWithdrawConfirmPopup
        /// event is ignored.
        /// </summary>
        WithdrawConfirmPopup ObjWithdrawConfirmPopup;
        // Saved bank accounts (objdetails) for LoadSaveBankMenuSlide; nothing loads them.
        dynamic _BankDetailList;
        // The latest gas-price timer of the withdraw ETH choice; an older one stops at its next tick.
        int GasPriceTimer;

        /// <summary>Opens the cashier on the tab named by header ("DEPOSIT" from the top bar and tournament registration).</summary>
        public CashierHomePage(string header) : this()
        {
            // The binding is set before SetTabs so that the tab's view model changes reach the
            // view at once.
            BindingContext = vm;
            HistoryListCollectionView.ItemTemplate = CreateTransactionItemTemplate();
            // The view model raises this event to open the withdraw confirm popup; it is
            // subscribed before any tab can start a withdrawal.
            vm.ShowWithdrawConfirmPopup += OnShowWithdrawConfirmPopup;
            // A header that matches none of the six names in SetTabs only clears
            // ISGetContinousGasPrise and leaves the visible tab as it was.
            SetTabs(header);
        }

        /// <summary>A tab header: the withdraw tab also asks the server for its pending requests.</summary>
        private void OnTabTapped(object sender, EventArgs args)
        {
            // The tap's parameter must be a string; it is the tab name that SetTabs compares
            // against.
            string header = (string)((TappedEventArgs)args).Parameter;
            if (header == "WITHDRAW")
            {
                // This path runs SetTabs("WITHDRAW") and also the pending-request check, which
                // sizes the withdraw button.
                OnRefreshWithdrawTab();
            }
            else
            {
                SetTabs(header);
            }
        }

        private async void OnBackTapped(object sender, EventArgs args)
        {
            try
            {
                // The cashier was pushed modally, so going back pops the modal stack; a failure is
                // only logged.
                await Navigation.PopModalAsync();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Cashier-OnBackTapped " + ex.Message.ToString());
            }
        }

        /// <summary>The deposit or withdraw notes; the tap's parameter names which.</summary>
        private async void OnShowNoteTapped(object sender, EventArgs args)
        {
            try
            {
                // The same string parameter tells the popup which set of notes to show.
                await PopupNavigation.Instance.PushAsync(new CashierDepositNotePopup((string)((TappedEventArgs)args).Parameter));
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Cashier-OnShowNoteTapped " + ex.Message.ToString());
            }
        }

        /// <summary>Refreshes what the withdraw tab takes from the server besides the form: the pending-request button.</summary>
        private async Task GetPaymentgatewayNotes()
        {
            // The awaited check sets IsShowPendingWithdrawReqBtn and moves BtnWithdrawMoney in the
            // grid.
            await CheckPendingWithdrawRequests();
        }

        /// <summary>Asks the server for the current balances; the dashboard shows them as they arrive.</summary>
        private void BindDashBoardData()
        {
            try
            {
                // The newline-terminated command goes out on the socket client without waiting for
                // a reply, so the balances come in later through that client.
                App.objMainUserViewModel.objAsyncSocketClient.SendCommand.Execute("CREDITINFO\n");
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Cashier-BindDashBoardData " + ex.Message.ToString());
            }
        }

        /// <summary>The latest transactions under the dashboard.</summary>
        private async Task GetHistory()
        {
            try
            {
                // The result is assigned as returned; the HISTORY tab checks the same call for
                // null, but this path does not.
                listView.ItemsSource = await vm.ShowTransactionHistory();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Cashier-GetHistory " + ex.Message.ToString());
            }
        }

        /// <summary>Places the withdrawal with the OTP the player received.</summary>
        private async void OnSubmitWithdrawOtp(object sender, EventArgs args)
        {
            try
            {
                // The loader is cleared here only on an exception; on success it keeps whatever
                // state the view model leaves it in.
                vm.IsShowLoadrPage = true;
                // The network chosen by SetWithdrawRadioBtnTabs decides which cashout call submits
                // the OTP.
                if (vm.IsSelectedETHWallet)
                {
                    await vm.GetSubmitCashoutETH();
                }
                else
                {
                    await vm.GetSubmitCashoutSOL();
                }
            }
            catch (Exception ex)
            {
                vm.IsShowLoadrPage = false;
                ModCommon.TraceLog("Error Cashier-OnSubmitWithdrawOtp " + ex.Message.ToString());
            }
        }

        private async void OnUploadKYCTapped(object sender, EventArgs args)
        {
            try
            {
                // The popup gets the same view model, so the document data it gathers ends up in
                // the shared state; its PopupClose event runs OnCloseKYCPopup.
                UploadKYCDocument objKYC = new UploadKYCDocument(vm);
                objKYC.PopupClose += OnCloseKYCPopup;
                await PopupNavigation.Instance.PushAsync(objKYC);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Cashier-OnUploadKYCTapped " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Each branch follows the same steps: disable the page, await HideAllTabs, show one tab
        /// through a one-shot animation, set the title, then enable the page again. Because the
        /// method is async void, callers go on before it finishes, and any exception is logged
        /// instead of reaching them.
        /// </summary>
        public async void SetTabs(string Header)
        {
            try
            {
                // Clearing this first makes any running withdraw gas-price timer return false at
                // its next tick; the withdraw ETH choice sets it again.
                vm.ISGetContinousGasPrise = false;
                if (Header == "DEPOSIT")
                {
                    vm.IsEnablePage = false;
                    // The admin addresses come from the main user view model. The user addresses
                    // are emptied so that SetRadioBtnTabs can refill them from a saved address.
                    vm.AdminWalletID = App.objMainUserViewModel.AdminWalletID;
                    vm.AdminSolWalletID = App.objMainUserViewModel.AdminSolWalletID;
                    vm.UserWalletID = "";
                    vm.UserSOLWalletID = "";
                    // The QR row shrinks to one pixel until OnConvertintoUSDTAmount widens it.
                    QrDepositHeight.Height = new GridLength(1, GridUnitType.Absolute);
                    await HideAllTabs();
                    // The animation has a rate of 1 and lasts 1 ms, so its callback makes the tab
                    // visible on the first frame.
                    DepositMoney.Animate("SHOWTAB1", new Animation((d) => { DepositMoney.IsVisible = true; }, 0, 1, null, null), 1, 1, Easing.Linear, null, null);
                    vm.TabTitle = "DEPOSIT";
                    DepositBox.Opacity = 1;

                    //Defalut ETH is selected
                    SetRadioBtnTabs("ETH");

                    vm.IsEnablePage = true;
                }
                else if (Header == "WITHDRAW")
                {
                    // The withdraw entry and button are unlocked each time the tab opens, because
                    // OnWithdrawMoney and the confirm path lock them.
                    vm.IsEnabledWithdrawtextbox = true;
                    vm.IsAllowWithdraw = true;
                    vm.IsEnablePage = false;
                    vm.UserWalletID = "";
                    vm.UserSOLWalletID = "";

                    //Defalut ETH is selected
                    SetWithdrawRadioBtnTabs("ETH");

                    await HideAllTabs();
                    WithdrawBox.Opacity = 1;
                    vm.TabTitle = "WITHDRAW";
                    // The confirm handler compares the withdraw amount against this copy of the
                    // player's chips.
                    vm.AvailableCredit = App.objMainUserViewModel.PlayerChip;
                    WithdrawMoney.Animate("SHOWTAB2", new Animation((d) => { WithdrawMoney.IsVisible = true; }, 0, 1, null, null), 1, 1, Easing.Linear, null, null);
                    vm.IsEnablePage = true;
                }
                else if (Header == "ADDBANK")
                {
                    vm.IsEnablePage = false;
                    await HideAllTabs();
                    AddBankBox.Opacity = 1;
                    // The ADDBANK header opens the player-to-player transfer form under this
                    // title.
                    vm.TabTitle = "PLAYER TO PLAYER TRANSFER";
                    AddBank.Animate("SHOWTAB3", new Animation((d) => { AddBank.IsVisible = true; }, 0, 1, null, null), 1, 1, Easing.Linear, null, null);
                    vm.IsEnablePage = true;
                }
                else if (Header == "HISTORY")
                {
                    vm.IsEnablePage = false;
                    await HideAllTabs();
                    HistoryBox.Opacity = 1;
                    vm.TabTitle = "HISTORY";
                    History.Animate("SHOWTAB4", new Animation((d) => { History.IsVisible = true; }, 0, 1, null, null), 1, 1, Easing.Linear, null, null);

                    // A null list shows the empty-history message; a non-null list, even an empty
                    // one, shows the collection view.
                    _TransHistoryListForDeposit = await this.vm.ShowTransactionHistory();
                    if (_TransHistoryListForDeposit != null)
                    {
                        EmptyHistryCollection.IsVisible = false;
                        HistoryListCollectionView.ItemsSource = _TransHistoryListForDeposit;
                        HistoryListCollectionView.IsVisible = true;

                    }
                    else
                    {
                        HistoryListCollectionView.IsVisible = false;
                        EmptyHistryCollection.IsVisible = true;

                    }
                    vm.IsEnablePage = true;
                }
                else if (Header == "DASHBOARD")
                {
                    vm.IsEnablePage = false;
                    await HideAllTabs();
                    DashboardBox.Opacity = 1;
                    vm.TabTitle = "DASHBOARD";
                    Profile.Animate("SHOWTAB5", new Animation((d) => { Profile.IsVisible = true; }, 0, 1, null, null), 1, 1, Easing.Linear, null, null);
                    BindDashBoardData();

                    // GetHistory is started without await, so the page is re-enabled while the
                    // transactions still load; GetHistory's own catch logs any failure.
                    GetHistory();
                    vm.IsEnablePage = true;
                }
                else if (Header == "EMAIL")
                {
                    vm.IsEnablePage = false;
                    await HideAllTabs();
                    vm.TabTitle = "CHANGE EMAIL";
                    // The current email is shown as the old address before ChangeEmailAddress
                    // runs.
                    vm.OldEmailId = App.objMainUserViewModel.UserEmail;
                    ChangeEmail.Animate("SHOWTAB6", new Animation((d) => { ChangeEmail.IsVisible = true; }, 0, 1, null, null), 1, 1, Easing.Linear, null, null);
                    vm.IsEnablePage = true;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Cashier-SetTabs " + ex.Message.ToString());
            }
        }

        #region Deposit Page

        /// <summary>
        /// This has no body; the withdraw confirm handlers await it, so it finishes at once.
        /// </summary>
        private async Task PopupCloseCommand()
        {
        }

        private async Task OnCloseKYCPopup()
        {
            // KYCDocument matches none of the SetTabs branches, so closing the KYC popup only
            // clears ISGetContinousGasPrise and the current tab stays visible.
            SetTabs("KYCDocument");
        }

        private async Task OnPaymentSucccessfull()
        {
            // The dashboard tab asks for fresh balances; GetRefrenceId is then started without
            // await.
            SetTabs("DASHBOARD");
            vm.GetRefrenceId();
        }

        public void OnPayUMoneyTap(object sender, EventArgs args)
        {
            SetPaymentTab("PayUMoney");
        }

        public void OnPayTMTap(object sender, EventArgs args)
        {
            SetPaymentTab("PayTM");
        }

        /// <summary>
        /// Only the two names shown change PaymentGatewayType; any other name leaves the previous
        /// gateway in place.
        /// </summary>
        private void SetPaymentTab(string StrBtnName)
        {
            try
            {

                if (StrBtnName == "PayTM")
                {
                    vm.PaymentGatewayType = "PayTM";
                }
                else if (StrBtnName == "PayUMoney")
                {
                    vm.PaymentGatewayType = "PayUMoney";
                }


            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Cashier-SetPaymentTab " + ex.Message.ToString());
            }

        }

        public static string GetRandomString()
        {
            // Path.GetRandomFileName returns eight random characters, a dot and three more;
            // removing the dot leaves 11 characters, so "a1b2c3d4.e5f" becomes "a1b2c3d4e5f".
            return Path.GetRandomFileName().Replace(".", "");
        }
        #endregion

        #region Addbank Page
        public async void OnButtonTransfer(object sender, EventArgs args)
        {
            try
            {
                // A null result throws when STATUS is read, and the catch below logs it.
                BankTransaction objTransResult = await vm.SubmitPlayerToPlayerTransfer();

                // Success is recognized only by the exact status text "Successfull"; a match then
                // clears the transfer form.
                if (objTransResult.STATUS == "Successfull")
                {
                    CustomToast.ShortMessage("Transaction done successfully with ReferenceId " + objTransResult.REFERENCE);
                    this.vm.OpponentPlayerName = string.Empty;
                    this.vm.OpponentPlayerChips = 0;
                    this.vm.TransferComments = string.Empty;
                }
                else
                {
                    // The status and reference are joined with no separator.
                    CustomToast.ShortMessage(objTransResult.STATUS + objTransResult.REFERENCE);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Cashier-OnButtonTransfer " + ex.Message.ToString());
            }
        }

        #endregion

        #region Withdraw Page

        /// <summary>
        /// The entry and the button stay locked while the cashout request runs; the network flag
        /// set by SetWithdrawRadioBtnTabs picks the ETH or SOL request.
        /// </summary>
        private async void OnWithdrawMoney(VisualElement sender, TouchCompletedEventArgs args)
        {
            try
            {
                vm.IsShowLoadrPage = true;
                vm.IsEnabledWithdrawtextbox = false;
                this.BtnWithdrawMoney.IsEnabled = false;
                if (vm.IsSelectedETHWallet)
                {
                    await vm.GetCashoutETH();
                }
                else
                {
                    await vm.GetCashoutSOL();
                }
                vm.IsEnabledWithdrawtextbox = true;
                this.BtnWithdrawMoney.IsEnabled = true;

            }
            catch (Exception ex)
            {
                // On failure only the loader is cleared.
                vm.IsShowLoadrPage = false;
                ModCommon.TraceLog("Error Cashier-OnWithdrawMoney " + ex.Message.ToString());
            }
        }

        private async void OnBtnPendingRequest(VisualElement sender, TouchCompletedEventArgs args)
        {
            try
            {
                // The popup opens only when the last CheckPendingWithdrawRequests found a pending
                // request.
                if (vm.IsPendingReqTransExists)
                {
                    if (this.ObjCancelWithdrawRequest != null && ObjCancelWithdrawRequest.IsPageOpen)
                    {
                        return;
                    }

                    ObjCancelWithdrawRequest = new CancelWithdrawRequest(vm.ObjPendingWithdrawTrans);
                    ObjCancelWithdrawRequest.IsPageOpen = true;
                    // The popup can call this page back so the withdraw tab reloads, for example
                    // after the request is cancelled.
                    ObjCancelWithdrawRequest.RefreshWithdrawTab += this.OnRefreshWithdrawTab;

                    await PopupNavigation.Instance.PushAsync(ObjCancelWithdrawRequest);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CashierHomePage OnBtnPendingRequest " + ex.Message.ToString() + ex.StackTrace);
            }
        }

        /// <summary>
        /// SetTabs is async void and GetPaymentgatewayNotes is not awaited, so the tab reset and
        /// the pending-request check run side by side.
        /// </summary>
        public void OnRefreshWithdrawTab()
        {
            SetTabs("WITHDRAW");
            GetPaymentgatewayNotes();
        }


        /// <summary>
        /// Runs when the view model raises ShowWithdrawConfirmPopup with the data the popup should
        /// show.
        /// </summary>
        private async void OnShowWithdrawConfirmPopup(WithdrawConditionsData ConfirmData)
        {
            try
            {
                if (this.ObjWithdrawConfirmPopup != null && ObjWithdrawConfirmPopup.IsPageOpen)
                {
                    return;
                }

                ObjWithdrawConfirmPopup = new WithdrawConfirmPopup(ConfirmData);
                ObjWithdrawConfirmPopup.IsPageOpen = true;
                ObjWithdrawConfirmPopup.PopupConfirm += this.WithdrawConfirmation_PopupConfirm;
                // Confirming continues to the OTP step; closing unlocks the form.
                ObjWithdrawConfirmPopup.PopupClose += this.WithdrawConfirmation_PopupClose;

                await PopupNavigation.Instance.PushAsync(ObjWithdrawConfirmPopup);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Cashier-OnShowWithdrawConfirmPopup " + ex.Message.ToString());
            }
        }

        private async Task WithdrawConfirmation_PopupClose()
        {
            // Dismissing the popup undoes the locks that OnWithdrawMoney and the confirm step set.
            vm.IsShowLoadrPage = false;
            vm.IsEnabledWithdrawtextbox = true;
            this.BtnWithdrawMoney.IsEnabled = true;
            await PopupCloseCommand();
        }

        private async Task WithdrawConfirmation_PopupConfirm()
        {
            try
            {
                // The form is locked again while the chip check and the OTP or submit request run.
                vm.IsShowLoadrPage = true;
                vm.IsEnabledWithdrawtextbox = false;
                this.BtnWithdrawMoney.IsEnabled = false;
                await PopupCloseCommand();

                if (vm.IsSelectedETHWallet)
                {
                    // For example, with AvailableCredit 50 and WithdrawAmount "75", 50 < 75, so
                    // the form is unlocked and the toast is shown. A null amount converts to 0,
                    // while an empty one throws FormatException, which the catch below logs.
                    if (vm.AvailableCredit < Convert.ToDouble(vm.WithdrawAmount))
                    {
                        vm.IsShowLoadrPage = false;
                        vm.IsEnabledWithdrawtextbox = true;
                        this.BtnWithdrawMoney.IsEnabled = true;
                        CustomToast.LongMessage("YOUR PLAYER CHIPS ARE LESS THAN WITHDRAW AMOUNT");
                        return;
                    }
                    // Outside the test case an OTP is requested; the player then enters it, and
                    // OnSubmitWithdrawOtp places the cashout.
                    if (ModCommon.BaseURL.Contains(WebServices.HTTP_MAIN_TESTSERVICEURL) && ModCommon.TestOTP == "1234")
                    {
                        await vm.GetSubmitCashoutETH();
                    }
                    else
                    {
                        await vm.GetWithdrawOtpCode();
                    }
                }
                else
                {
                    if (vm.AvailableCredit < Convert.ToDouble(vm.WithdrawAmount))
                    {
                        vm.IsShowLoadrPage = false;
                        vm.IsEnabledWithdrawtextbox = true;
                        this.BtnWithdrawMoney.IsEnabled = true;
                        CustomToast.LongMessage("YOUR PLAYER CHIPS ARE LESS THAN WITHDRAW AMOUNT");
                        return;
                    }
                    // As for ETH, only the test service URL with a TestOTP of "1234" submits directly.
                    if (ModCommon.BaseURL.Contains(WebServices.HTTP_MAIN_TESTSERVICEURL) && ModCommon.TestOTP == "1234")
                    {
                        await vm.GetSubmitCashoutSOL();
                    }
                    else
                    {
                        await vm.GetWithdrawOtpCode();
                    }
                }

                // Both the submit and the OTP paths end with the form unlocked; the loader is left
                // as the view model sets it.
                vm.IsEnabledWithdrawtextbox = true;

                this.BtnWithdrawMoney.IsEnabled = true;

            }
            catch (Exception ex)
            {
                vm.IsShowLoadrPage = false;
                ModCommon.TraceLog("Error Cashier-WithdrawConfirmation_PopupConfirm " + ex.Message.ToString());
            }
        }

        public async void ForWithdrawBank(object sender, EventArgs args)
        {
            try
            {
                // The player's saved accounts are listed; the one picked fills the withdraw form.
                await vm.GetWithdrawSavedBankList();
                BankListForWithdrawPopup objBankList = new BankListForWithdrawPopup(vm.WithdrawSavedBankList);
                objBankList.WithdrawBankMenuCommand += LoadWithdrawBankMenuSlide;
                // When the popup raises this, the account-number field becomes read-only.
                objBankList.DisableAcctNumFieldWithDraw += () => vm.IsEnabledWithdrawAcctNo = false;
                await PopupNavigation.Instance.PushAsync(objBankList);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Cashier-ForWithdrawBank " + ex.Message.ToString());
            }
        }

        public async void LoadWithdrawBankMenuSlide(List<string> objBankDetails)
        {
            try
            {
                // A null selection is ignored; any other list replaces the account details shown
                // on the withdraw form.
                if (objBankDetails != null)
                {
                    this.vm.ManageWithdrawBankDetails = objBankDetails;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Cashier-LoadWithdrawBankMenuSlide " + ex.Message.ToString());
            }
        }

        #endregion

        #region KycDocumentUpload
        public async void OnTapSelectBank(object sender, EventArgs args)
        {
            try
            {
               
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Cashier-OnTapSelectBank " + ex.Message.ToString());
            }
        }

        public void OnUploadBankDocImageClick(object sender, EventArgs args)
        {
            try
            {
                // The cropper's Success callback gets the cropped file's path and marshals the
                // work to the main thread, because it updates bound properties.
                new NativeControls.ImageCropper()
                {
                    AspectRatioX = 0,
                    AspectRatioY = 0,
                    Success = (imageFile) =>
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            try
                            {
                                if (Device.RuntimePlatform == "Android")
                                {
                                    // On Android a file over the size limit is rejected, with the
                                    // toast from IsFileSizeAllowed, before any property changes.
                                    double fileLength = File.ReadAllBytes(imageFile).Length;
                                    if (IsFileSizeAllowed(fileLength))
                                    {
                                        vm.BankDocImg = ImageSource.FromFile(imageFile);
                                        // The display name is the text after the last '/', so
                                        // "/data/files/crop12.jpg" becomes "crop12.jpg".
                                        string[] pathParts = imageFile.Split('/');
                                        vm.BankDocPathName = pathParts[pathParts.Length - 1];
                                        vm.BankDocImageArray = File.ReadAllBytes(imageFile);
                                    }
                                }
                                else if (Device.RuntimePlatform == "iOS")
                                {
                                    // On iOS there is no size check and the name is always
                                    // "BankDoc1"; other platforms ignore the picked file.
                                    vm.BankDocImg = ImageSource.FromFile(imageFile);
                                    vm.BankDocPathName = "BankDoc1";
                                    vm.BankDocImageArray = File.ReadAllBytes(imageFile);
                                }
                            }
                            catch (Exception ex)
                            {
                                ModCommon.TraceLog("Error Cashier - OnUploadBankDocImageClick[INNER] " + ex.Message.ToString());
                            }
                        });
                    }
                }.Show(this, null);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Cashier - OnUploadBankDocImageClick " + ex.Message.ToString());
            }
        }

        public void OnDeleteBankDocImageClick(object sender, EventArgs args)
        {
            try
            {
                // The string converts to a file image source, so the placeholder picture comes
                // back.
                vm.BankDocImg = "AddFiles.png";
                if (vm.BankDocImageArray != null)
                { System.Array.Clear(vm.BankDocImageArray, 0, vm.BankDocImageArray.Length); }
                vm.BankDocPathName = "";

            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Cashier - OnDeleteBankDocImageClick " + ex.Message.ToString());
            }
        }

        #endregion

        private async void OnActionPendingReq()
        {
        }

        public async Task CheckPendingWithdrawRequests()
        {
            try
            {
                // The flag is cleared before the request, so the pending button shows only if this
                // request sets it true again.
                vm.IsPendingReqTransExists = false;
                await vm.GetPendingWithdrawRequest();
                if (vm.IsPendingReqTransExists)
                {
                    vm.IsShowPendingWithdrawReqBtn = true;
                    // With a pending request the withdraw button takes only column 2; otherwise it
                    // spans columns 0 to 2.
                    Grid.SetColumn(BtnWithdrawMoney, 2);
                    Grid.SetColumnSpan(BtnWithdrawMoney, 1);
                }
                else
                {
                    vm.IsShowPendingWithdrawReqBtn = false;
                    Grid.SetColumn(BtnWithdrawMoney, 0);
                    Grid.SetColumnSpan(BtnWithdrawMoney, 3);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Cashier - CheckPendingWithdrawRequests " + ex.Message.ToString());
            }
        }
        /// <summary>
        /// Returns false and shows a toast when the file is too large. The ratio is only formatted
        /// once length is at least MaxLength (1 MB), so it is always 1 or more. For example, a file
        /// of 2.5 MB gives 2.5 &gt; 2 and is rejected, while 1.9 MB passes. A formatting failure is
        /// logged and the file is accepted.
        /// </summary>
        public bool IsFileSizeAllowed(double legnth)
        {
            bool val = true;
            try
            {
                // The format rounds to two decimals before the comparison. For example, 2,100,000
                // bytes / 1,048,576 = 2.0027, which formats as "2" and converts to 2; that is not
                // above 2, so the file passes.
                if (legnth >= MaxLength && Convert.ToDouble(string.Format("{0:##.##}", legnth / MaxLength)) > 2)
                {
                    val = false;
                    CustomToast.ShortMessage("Please Select Document less than 2 MB");
                }

            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Cashier-IsFileSizeAllowed " + ex.Message.ToString());
            }
            return val;
        }

        private async void SetRadioBtnTabs(string StrName)
        {
            try
            {
                // Switching network resets the amount, hides the admin-address and amount panels,
                // and unlocks the address entry.
                vm.EthAmount = "0";
                vm.USDTAmount = 0;
                vm.IsEnableWalletAddTbox = true;
                vm.IsVisibleAdminWAddpnl = false;
                vm.IsVisibleAmountpnl = false;
                vm.IsVerifiedWallet = false;

                if (StrName == "ETH")
                {
                    this.Wallettype = "ETH";
                    // "NOT FOUND" marks a player with no saved address. A saved one is filled in,
                    // locked and shown as verified, so OnProceedDeposit goes straight to the
                    // amount panel.
                    if (App.objMainUserViewModel.UserWalletID != "NOT FOUND")
                    {
                        vm.UserWalletID = App.objMainUserViewModel.UserWalletID;
                        vm.IsEnableWalletAddTbox = false;
                        vm.IsVerifiedWallet = true;
                    }
                    vm.IsSelectedETHWallet = true;
                    vm.IsSelectedSOLWallet = false;
                    vm.DepositNoteMsg = "ETH Deposits are only accepted from the Ethereum Network.";
                    // The note row uses Auto sizing for both networks, where 55 has no effect.
                    this.DepositNotemsgHeight.Height = new GridLength(55, GridUnitType.Auto);
                    lblETHAmount.Text = "ETH Amount";
                    // The price request is awaited last, after the view is already set for ETH.
                    await vm.GetEthirumPrice();
                }
                else if (StrName == "SOL")
                {
                    this.Wallettype = "SOL";
                    if (App.objMainUserViewModel.UserSOLWalletID != "NOT FOUND")
                    {
                        vm.UserSOLWalletID = App.objMainUserViewModel.UserSOLWalletID;
                        vm.IsEnableWalletAddTbox = false;
                        vm.IsVerifiedWallet = true;
                    }
                    vm.IsSelectedETHWallet = false;
                    vm.IsSelectedSOLWallet = true;
                    this.DepositNotemsgHeight.Height = new GridLength(55, GridUnitType.Auto);
                    vm.DepositNoteMsg = "SOL Deposits are only accepted from the Solana Network.";
                    lblETHAmount.Text = "SOL Amount";
                    // As with ETH, the SOL price is fetched after the view is set.
                    await vm.GetSolanaPrice();

                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error DEPOSIT-SetRadioBtnTabs " + ex.Message.ToString());
            }
        }

        private void OnETHBtnClick(object sender, EventArgs args)
        {
            SetRadioBtnTabs("ETH");
        }

        private void OnSOLBtnClick(object sender, EventArgs args)
        {
            SetRadioBtnTabs("SOL");

        }
        private void OnWithdrawSOLBtnClick(object sender, EventArgs args)
        {
            SetWithdrawRadioBtnTabs("SOL");

        }

        private void OnWithdrawETHBtnClick(object sender, EventArgs args)
        {
            SetWithdrawRadioBtnTabs("ETH");
        }

        private async void SetWithdrawRadioBtnTabs(string StrName)
        {
            try
            {
                // The page stays disabled until the first gas-price request returns or fails.
                this.vm.IsEnablePage = false;
                vm.IsShowWithdrawMsg = false;
                vm.WithdrawMsg = "";
                // The amount and any earlier message are cleared, so a figure entered for one
                // network is not sent on the other.
                vm.WithdrawAmount = "";
                if (StrName == "ETH")
                {
                    vm.ISGetContinousGasPrise = true;
                    if (App.objMainUserViewModel.UserWalletID != "NOT FOUND")
                    {
                        this.vm.UserWalletID = App.objMainUserViewModel.UserWalletID;
                    }
                    else
                    {
                        // Without a saved ETH address the flag is cleared, so the timer started
                        // below stops at its first tick.
                        vm.ISGetContinousGasPrise = false;
                    }
                    vm.IsSelectedETHWallet = true;
                    vm.IsSelectedSOLWallet = false;
                    // The first gas price is awaited before the timer starts, so the first refetch
                    // comes 65 seconds later.
                    await vm.GetGasValuePrice();
                    // Every 65 seconds the gas price is refetched. Returning false stops the
                    // timer, which happens once ISGetContinousGasPrise is cleared by SetTabs,
                    // OnDisappearing, the SOL choice or the missing-address case, or a later ETH
                    // choice has started its own timer. The refetch inside the timer is not awaited.
                    int timer = ++GasPriceTimer;
                    Device.StartTimer(TimeSpan.FromSeconds(65), () =>
                    {
                        // For example, choosing ETH twice creates timers 1 and 2; at its next tick
                        // timer 1 sees 1 ≠ 2 and returns false, which leaves only timer 2 running.
                        if (vm.ISGetContinousGasPrise && timer == GasPriceTimer)
                        {
                            vm.GetGasValuePrice();
                            return true;
                        }
                        else
                        {
                            return false;
                        }

                    });
                }
                else if (StrName == "SOL")
                {
                    // Choosing SOL clears the flag, so any ETH gas timer stops at its next tick.
                    vm.ISGetContinousGasPrise = false;
                    if (App.objMainUserViewModel.UserSOLWalletID != "NOT FOUND")
                    {
                        this.vm.UserSOLWalletID = App.objMainUserViewModel.UserSOLWalletID;
                    }
                    vm.IsSelectedETHWallet = false;
                    vm.IsSelectedSOLWallet = true;
                }
                this.vm.IsEnablePage = true;
            }
            catch (Exception ex)
            {
                // The page is enabled again even when the price request fails.
                this.vm.IsEnablePage = true;
                ModCommon.TraceLog("Error WITHDRAW-SetWithdrawRadioBtnTabs " + ex.Message.ToString());
            }
        }
        private async void OnConvertintoUSDTAmount(object sender, EventArgs args)
        {
            try
            {
                // Converting widens the QR row that SetTabs and OnProceedDeposit collapse to one
                // pixel.
                QrDepositHeight.Height = new GridLength(75, GridUnitType.Star);
                if (this.EntryETHAmount.Text == "" || string.IsNullOrEmpty(this.EntryETHAmount.Text))
                {
                    vm.EthAmount = "0";
                    vm.USDTAmount = 0;
                    CustomToast.ShortMessage("Please Enter Valid " + Wallettype + " Amount");
                    return;
                }
                // EthAmount is parsed as a number. Zero or a negative value gets the warning
                // toast; text that does not parse throws, and the bare catch resets the amounts
                // with no toast.
                if (Convert.ToDouble(vm.EthAmount) > 0)
                {
                    if (vm.IsSelectedETHWallet)
                    {
                        await vm.GetEthirumPrice();
                    }
                    else
                    {
                        await vm.GetSolanaPrice();
                    }

                    // The price is fetched again just above for the selected network. For example,
                    // an EthAmount of "0.5" at a USDT price of "3000" gives 1500.
                    vm.USDTAmount = Convert.ToDouble(vm.EthAmount) * Convert.ToDouble(vm.ObjCryptoPrice.USDT);
                    vm.IsVisibleAdminWAddpnl = true;
                    // The QR image is a fixed file under the service base URL, one for each
                    // network.
                    vm.WalletIDScanCodeURL =RalriBex.UtilityClasses.ModCommon.BaseURL+(vm.IsSelectedETHWallet ? "/WalletIDScanCode.png" : "/SolanaWalletQR.png");
                }
                else
                {
                    vm.EthAmount = "0";
                    vm.USDTAmount = 0;
                    CustomToast.ShortMessage("Please Enter Valid " + Wallettype + " Amount");
                }
            }
            catch
            {
                vm.EthAmount = "0";
                vm.USDTAmount = 0;
            }

        }
        private async void OnProceedDeposit(object sender, EventArgs args)
        {
            try
            {
                // Proceeding collapses the QR row again until a new conversion widens it.
                QrDepositHeight.Height = new GridLength(1, GridUnitType.Absolute);
                if (vm.IsSelectedSOLWallet)
                {
                    // Each network has its own address check in the view model; an invalid address
                    // only gets a toast.
                    if (vm.IsSolanaAddressValid(vm.UserSOLWalletID))
                    {
                        if (App.objMainUserViewModel.UserSOLWalletID == "NOT FOUND")
                        {
                            // A first-time address is saved through the view model; an address
                            // saved before just unlocks the amount panel and locks the entry.
                            await vm.GetSaveMySOLWalletAddress();
                        }
                        else
                        {
                            vm.IsVisibleAmountpnl = true;
                            vm.IsEnableWalletAddTbox = false;
                            vm.IsVisibleAdminWAddpnl = false;
                            vm.IsVerifiedWallet = true;
                        }
                    }
                    else
                    {
                        CustomToast.ShortMessage("Please enter valid wallet address.");
                    }
                }
                else
                {
                    if (vm.IsEthereumAddressValid(vm.UserWalletID))
                    {
                        if (App.objMainUserViewModel.UserWalletID == "NOT FOUND")
                        {
                            await vm.GetSaveMyWalletAddress();
                        }
                        else
                        {
                            vm.IsVisibleAmountpnl = true;
                            vm.IsEnableWalletAddTbox = false;
                            vm.IsVisibleAdminWAddpnl = false;
                            vm.IsVerifiedWallet = true;
                        }
                    }
                    else
                    {
                        CustomToast.ShortMessage("Please enter valid wallet address.");
                    }
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Cashier-OnProceedWithdraw " + ex.Message.ToString());
            }
        }

        private void OnbtnCopyAdminWalletId(object sender, EventArgs e)
        {

            if (vm.IsSelectedETHWallet)
            {
                // The copy is not awaited, so the toast shows before the clipboard write finishes;
                // the address copied follows the selected network.
                Xamarin.Essentials.Clipboard.SetTextAsync(vm.AdminWalletID);
            }
            else
            {
                Xamarin.Essentials.Clipboard.SetTextAsync(vm.AdminSolWalletID);
            }
            CustomToast.ShortMessage("copied.");
        }

        private async void OnChangeEmailId(object sender, EventArgs e)
        {
            // There is no catch here, so an exception from ChangeEmailAddress is not logged by
            // this handler.
            await vm.ChangeEmailAddress();
        }
        protected override void OnDisappearing()
        {
            // Leaving the page clears the flag, so a withdraw gas-price timer stops at its next
            // tick instead of fetching in the background.
            vm.ISGetContinousGasPrise = false;
            base.OnDisappearing();
        }

    }

}
