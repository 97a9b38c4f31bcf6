/*
 * Exercises the cashier screen end to end: each test starts its own AppHarness (a fresh server and
 * data folder), logs in with one of the server's accounts and opens the cashier from the home
 * lobby's balance. Controls are reached by name through AppHarness.Field and driven with Tap,
 * Touch or Click, always on the UI thread through Ui. Results are read from three places: the
 * page's own views and view model, the toasts and errors the phone host records, and the request
 * lines the server keeps in Received. OpenWithdraw and AskToWithdraw chain these steps for the
 * withdrawal tests.
 */
using System;
using System.IO;
using System.Linq;
using RalriBex.ViewModels.Cashier;
using RalriBex.Views.ActionButton;
using RalriBex.Views.Cashier;
using RalriBex.Views.CommanPages;
using Xamarin.Forms;
using Xunit;
using static RalriBex.Tests.AppHarness;
using PhoneHost = Phone.Phone;

namespace RalriBex.Tests
{
    /// <summary>
    /// Every test builds and disposes its own AppHarness with using, so no server, settings or open
    /// page carries over from one test to the next.
    /// </summary>
    public class CashierTests
    {
        /// <summary>A tap on the top bar's balance (lblBalance) of the home lobby shown after login (HomeLobby.OnOpenCashierTapped).</summary>
        static CashierHomePage OpenCashier()
        {
            // The balance label is found by the CommandParameter its tap recognizer carries rather
            // than by name, so the lookup works on whichever tab page the lobby shows.
            Ui(() =>
            {
                // After login MainPage is a TabbedPage; the lookup runs on the tab shown at that
                // moment.
                var home = ((TabbedPage)Application.Current.MainPage).CurrentPage;
                var balance = home.Descendants().OfType<Label>().First(l => l.GestureRecognizers.OfType<TapGestureRecognizer>().Any(t => (string)t.CommandParameter == "OnOpenCashierTapped"));
                balance.GestureRecognizers.OfType<TapGestureRecognizer>().First().SendTapped(balance);
            });
            // The cashier is pushed modally, so the check is the top of the modal stack; asserting
            // WaitUntil's result makes a cashier that never opens fail here rather than at the
            // cast below.
            Assert.True(WaitUntil(() => Application.Current.MainPage.Navigation.ModalStack.LastOrDefault() is CashierHomePage));
            return Ui(() => (CashierHomePage)Application.Current.MainPage.Navigation.ModalStack.Last());
        }

        /// <summary>
        /// The page keeps its view model in a field named vm; reading it by reflection lets tests
        /// check values that no view shows, such as image sources and document bytes.
        /// </summary>
        static CashierViewModel Vm(CashierHomePage page) => Field<CashierViewModel>(page, "vm");

        /// <summary>
        /// SendClicked runs the button's Clicked handlers and Command as a real press would, unlike
        /// setting properties directly.
        /// </summary>
        static void Click(Button button) => Ui(() => ((IButtonController)button).SendClicked());

        static bool Shown(CashierHomePage page, string panel) => Ui(() => Field<View>(page, panel).IsVisible);

        [Fact]
        public void The_cashier_opens_on_deposit_and_each_tab_header_shows_its_tab()
        {
            // Disposing at the end of the test closes the app's socket connection before the
            // server stops.
            using var app = new AppHarness();
            app.Login();

            var page = OpenCashier();

            // The deposit panel is the first one shown, and the header label reads DEPOSIT before
            // any tab is tapped.
            Assert.True(WaitUntil(() => Field<View>(page, "DepositMoney").IsVisible));
            Assert.Equal("DEPOSIT", Ui(() => Field<Label>(page, "lblTabTitle").Text));
            Tap(Field<Label>(page, "lblHistoryTab"));
            // Both halves are checked together so that a tab switch which shows History without
            // hiding the deposit panel still fails.
            Assert.True(WaitUntil(() => Field<View>(page, "History").IsVisible && !Field<View>(page, "DepositMoney").IsVisible));
            // The underline box under the chosen tab header gets opacity 1 and the others 0; the
            // test checks one header of each.
            Assert.Equal(1, Ui(() => Field<BoxView>(page, "HistoryBox").Opacity));
            Assert.Equal(0, Ui(() => Field<BoxView>(page, "DepositBox").Opacity));
            // Any error the phone host recorded while the app ran fails the test even when every
            // visible check passed.
            Assert.Empty(PhoneHost.Errors);
        }

        [Fact]
        public void An_ETH_deposit_checks_and_saves_the_wallet_and_converts_at_the_servers_price()
        {
            using var app = new AppHarness();
            app.Login();
            var page = OpenCashier();
            Assert.True(WaitUntil(() => Field<View>(page, "DepositMoney").IsVisible));

            // Each of these three addresses should be refused; they are entered one after another
            // into the same entry.
            foreach (string wallet in new[] { "0x1234", "52908400098527886E0F7030069857D2E4169EE7", "0x52908400098527886E0F7030069857D2E4169EG7" })
            {
                Ui(() => Field<Entry>(page, "EntryWalletID").Text = wallet);
                Click(Field<Button>(page, "BtnProceedDeposit"));
            }
            // Three refusals give three toasts, one per press, so the count shows that no press
            // was skipped and none was let through.
            Assert.Equal(3, PhoneHost.ShownOf("TOAST").Count(t => t == "Please enter valid wallet address."));

            Ui(() => Field<Entry>(page, "EntryWalletID").Text = "0x52908400098527886E0F7030069857D2E4169EE7");
            Click(Field<Button>(page, "BtnProceedDeposit"));
            Assert.True(WaitUntil(() => Field<View>(page, "AmountPanel").IsVisible));
            // Only an accepted address is posted to the server, and the posted body has to carry
            // the exact text that was entered.
            Assert.Contains(app.Server.Received, r => r.StartsWith("POST /api/GetSaveMyWalletAddress") && r.Contains("0x52908400098527886E0F7030069857D2E4169EE7"));
            Assert.Equal("0x52908400098527886E0F7030069857D2E4169EE7", Ui(() => App.objMainUserViewModel.UserWalletID));
            // Once the wallet is saved the entry is locked, so the address cannot change while the
            // amount is worked out.
            Assert.False(Ui(() => Field<Entry>(page, "EntryWalletID").IsEnabled));

            // An empty amount and a zero amount are each refused with the same toast, and the
            // house wallet panel stays hidden after both.
            Ui(() => Field<Entry>(page, "EntryETHAmount").Text = "");
            Click(Field<Button>(page, "BtnConvert"));
            Ui(() => Field<Entry>(page, "EntryETHAmount").Text = "0");
            Click(Field<Button>(page, "BtnConvert"));
            Assert.Equal(2, PhoneHost.ShownOf("TOAST").Count(t => t == "Please Enter Valid ETH Amount"));
            Assert.False(Ui(() => Field<View>(page, "AdminWalletPanel").IsVisible));

            // Worked example: 0.5 entered is expected to show 1000.00, so the server's price must
            // work out at 2000 per unit, and the result is shown with two decimals.
            Ui(() => Field<Entry>(page, "EntryETHAmount").Text = "0.5");
            Click(Field<Button>(page, "BtnConvert"));
            Assert.True(WaitUntil(() => Field<View>(page, "AdminWalletPanel").IsVisible));
            Assert.Equal("USDT Amount : 1000.00", Ui(() => Field<Label>(page, "lblUSDTAmount").Text));
            // The QR image URL is compared by its ending only, because the part before it comes
            // from the server's base URL, which changes with every run.
            Assert.EndsWith("/WalletIDScanCode.png", Ui(() => Vm(page).WalletIDScanCodeURL));
            Click(Field<Button>(page, "BtnCopyAdminWalletId"));
            // Copy puts the shown house wallet ID on the phone's clipboard, reached through
            // Xamarin.Essentials Clipboard, and shows a toast.
            Assert.Equal(Ui(() => Field<Label>(page, "lblAdminWalletID").Text), global::Phone.PhoneServices.Clipboard);
            Assert.Contains("copied.", PhoneHost.ShownOf("TOAST"));
            Assert.Empty(PhoneHost.Errors);
        }

        [Fact]
        public void A_SOL_deposit_saves_the_SOL_wallet_and_shows_the_Solana_house_wallet()
        {
            using var app = new AppHarness();
            app.Login();
            var page = OpenCashier();
            Assert.True(WaitUntil(() => Field<View>(page, "DepositMoney").IsVisible));

            // Choosing SOL reuses the same amount entry; the label above it changes text and the
            // note row's height becomes Auto.
            Tap(Field<View>(page, "DepositSOLRadio"));
            Assert.True(WaitUntil(() => Field<Label>(page, "lblETHAmount").Text == "SOL Amount"));
            Assert.True(Ui(() => Field<RowDefinition>(page, "DepositNotemsgHeight").Height.IsAuto));
            // Both addresses should be refused, so the count below expects two toasts.
            foreach (string wallet in new[] { "0xQeWvG816bUx9EPjHmaT23yvVM2ZWbrrpZb9PusVFin", "9xQeWvG816bUx9EPjHmaT23yvVM" })
            {
                Ui(() => Field<Entry>(page, "EntrySOLWalletID").Text = wallet);
                Click(Field<Button>(page, "BtnProceedDeposit"));
            }
            Assert.Equal(2, PhoneHost.ShownOf("TOAST").Count(t => t == "Please enter valid wallet address."));
            Ui(() => Field<Entry>(page, "EntrySOLWalletID").Text = "9xQeWvG816bUx9EPjHmaT23yvVM2ZWbrrpZb9PusVFin");
            Click(Field<Button>(page, "BtnProceedDeposit"));
            Assert.True(WaitUntil(() => Field<View>(page, "AmountPanel").IsVisible));
            // The SOL address is kept in its own property on the user view model, separate from
            // UserWalletID.
            Assert.Equal("9xQeWvG816bUx9EPjHmaT23yvVM2ZWbrrpZb9PusVFin", Ui(() => App.objMainUserViewModel.UserSOLWalletID));

            // Worked example: 2 entered is expected to show 300.00, a price of 150 per unit, while
            // the QR image and the house wallet label switch to the Solana ones.
            Ui(() => Field<Entry>(page, "EntryETHAmount").Text = "2");
            Click(Field<Button>(page, "BtnConvert"));
            Assert.True(WaitUntil(() => Field<View>(page, "AdminWalletPanel").IsVisible));
            Assert.Equal("USDT Amount : 300.00", Ui(() => Field<Label>(page, "lblUSDTAmount").Text));
            Assert.EndsWith("/SolanaWalletQR.png", Ui(() => Vm(page).WalletIDScanCodeURL));
            Assert.True(Ui(() => Field<Label>(page, "lblAdminSolWalletID").IsVisible));
            Click(Field<Button>(page, "BtnCopyAdminWalletId"));
            Assert.Equal(Ui(() => Field<Label>(page, "lblAdminSolWalletID").Text), global::Phone.PhoneServices.Clipboard);
        }

        static CashierHomePage OpenWithdraw(AppHarness app)
        {
            // This account comes from the server with a saved wallet and enough chips; the
            // withdrawal tests rely on both.
            app.Login("wallet@ralribex.test", "secret3");
            var page = OpenCashier();
            Assert.True(WaitUntil(() => Field<View>(page, "DepositMoney").IsVisible));
            Tap(Field<Label>(page, "lblWithdrawTab"));
            // The wait includes the pending-request button as well, so the tab counts as ready
            // only when everything a test touches next is visible.
            Assert.True(WaitUntil(() => Field<View>(page, "WithdrawMoney").IsVisible && Field<View>(page, "BtnPendingRequest").IsVisible));
            return page;
        }

        /// <summary>
        /// Fills in the amount, presses the withdraw image and returns the confirmation popup that
        /// should come up, failing if it never appears.
        /// </summary>
        static WithdrawConfirmPopup AskToWithdraw(CashierHomePage page, string amount)
        {
            // The withdraw button is waited on first because a refused or cancelled attempt can
            // leave it disabled for a moment, and a touch on a disabled button would start
            // nothing.
            Assert.True(WaitUntil(() => Field<View>(page, "BtnWithdrawMoney").IsEnabled));
            Ui(() => Field<Entry>(page, "EntryWithdrawAmount").Text = amount);
            Touch(Field<SubmitImage>(page, "BtnWithdrawMoney"));
            Assert.True(WaitUntil(() => TopPopup is WithdrawConfirmPopup));
            return (WithdrawConfirmPopup)TopPopup;
        }

        [Fact]
        public void A_withdrawal_shows_the_servers_conditions_and_after_yes_the_OTP_places_it()
        {
            using var app = new AppHarness();
            var page = OpenWithdraw(app);
            // The wallet and the chips come in with the page data, but the gas fee arrives later,
            // which is why only that label is waited for.
            Assert.Equal("To wallet : 0x52908400098527886E0F7030069857D2E4169EE7", Ui(() => Field<Label>(page, "lblWithdrawWallet").Text));
            Assert.Equal("Available chips : 2500.50", Ui(() => Field<Label>(page, "lblAvailableCredit").Text));
            Assert.True(WaitUntil(() => Field<Label>(page, "lblGasPrice").Text == "Gas fee : 0.0021 ETH"));

            var popup = AskToWithdraw(page, "100");
            // The popup shows the amount left after the server's conditions: 100 asked gives 90
            // eligible.
            Assert.Equal("Eligible Withdraw Amount: 90", Ui(() => Field<Label>(popup, "lblActualWithdrawAmount").Text));
            Touch(Field<SubmitImage>(popup, "BtnNo"));
            // No closes the popup, asks the server for nothing and gives the withdraw button back.
            Assert.True(WaitUntil(() => TopPopup == null && Field<View>(page, "BtnWithdrawMoney").IsEnabled));

            // A second tap on Yes while the popup closes asks for no second withdrawal.
            var yes = Field<SubmitImage>(AskToWithdraw(page, "100"), "BtnYes");
            // Both touches are issued inside one Ui call, one right after the other, so the second
            // lands before the popup's close has been handled.
            Ui(() => { Touch(yes); Touch(yes); });
            Assert.True(WaitUntil(() => Field<View>(page, "OtpPanel").IsVisible));
            // Yes asks the server for an OTP and opens the OTP panel instead of placing the
            // withdrawal.
            Assert.Contains("OTP sent to your e-mail.", PhoneHost.ShownOf("TOAST"));

            Ui(() => Field<Entry>(page, "EntryWithdrawOTP").Text = "4321");
            Click(Field<Button>(page, "BtnSubmitWithdrawOtp"));
            // The submitted body has to carry the entered OTP and the amount as a string; WaitFor
            // waits for the request to reach the server.
            Assert.True(app.Server.WaitFor(r => r.StartsWith("POST /api/GetSubmitCashoutETH") && r.Contains("\"OTP\":\"4321\"") && r.Contains("\"Amount\":\"100\"")));
            Assert.True(WaitUntil(() => PhoneHost.ShownOf("TOAST").Contains("Withdrawal request placed.") && !Field<View>(page, "OtpPanel").IsVisible));
            // Checked last, after the submit, so that a duplicate OTP request caused by the double
            // tap would already be recorded.
            Assert.Single(app.Server.Received, r => r.StartsWith("POST /api/GetWithdrawOtpCode"));
        }

        [Fact]
        public void A_bad_amount_no_eligible_amount_and_too_few_chips_are_refused_and_withdraw_stays_usable()
        {
            using var app = new AppHarness();
            var page = OpenWithdraw(app);

            // An empty amount is refused on the page itself, in a message label and not in a
            // toast, and no popup opens.
            Ui(() => Field<Entry>(page, "EntryWithdrawAmount").Text = "");
            Touch(Field<SubmitImage>(page, "BtnWithdrawMoney"));
            Assert.True(WaitUntil(() => Field<Label>(page, "lblWithdrawMsg").IsVisible));
            Assert.Equal("Please Enter Valid Withdraw Amount", Ui(() => Field<Label>(page, "lblWithdrawMsg").Text));

            // Worked example: 5 asked leaves an eligible amount that is not above zero, so Yes is
            // refused and the same popup stays on top.
            var popup = AskToWithdraw(page, "5");
            Touch(Field<SubmitImage>(popup, "BtnYes"));
            Assert.Contains("Eligible withdraw amount must be greater than zero!!", PhoneHost.ShownOf("TOAST"));
            Assert.Same(popup, TopPopup);
            Touch(Field<SubmitImage>(popup, "BtnNo"));
            Assert.True(WaitUntil(() => TopPopup == null));

            // 3000 asked is above the 2500.50 chips shown, so Yes brings the server's refusal
            // toast instead of an OTP.
            popup = AskToWithdraw(page, "3000");
            Touch(Field<SubmitImage>(popup, "BtnYes"));
            Assert.True(WaitUntil(() => PhoneHost.ShownOf("TOAST").Contains("YOUR PLAYER CHIPS ARE LESS THAN WITHDRAW AMOUNT")));
            // After a refusal both the button and the amount entry have to be usable again for a
            // retry.
            Assert.True(Ui(() => Field<View>(page, "BtnWithdrawMoney").IsEnabled && Field<Entry>(page, "EntryWithdrawAmount").IsEnabled));
            // None of the three refused attempts may have asked the server for an OTP.
            Assert.DoesNotContain(app.Server.Received, r => r.StartsWith("POST /api/GetWithdrawOtpCode"));
        }

        [Fact]
        public void On_the_test_server_SOL_and_ETH_with_the_test_OTP_only_are_placed_without_an_OTP()
        {
            using var app = new AppHarness();
            // The environment variable is process-wide, so it is pointed at this test's server
            // here and cleared in finally; otherwise it would leak into later tests.
            Environment.SetEnvironmentVariable("RALRIBEX_TESTSERVICEURL", app.Server.BaseUrl);
            try
            {
                var page = OpenWithdraw(app);
                Tap(Field<View>(page, "WithdrawSOLRadio"));
                Assert.True(WaitUntil(() => Field<Label>(page, "lblWithdrawSOLWallet").IsVisible));
                // Without a test OTP set, even on the test server the SOL withdrawal still goes
                // through the OTP panel, which is the single OTP request counted at the end.
                Touch(Field<SubmitImage>(AskToWithdraw(page, "100"), "BtnYes"));
                Assert.True(WaitUntil(() => Field<View>(page, "OtpPanel").IsVisible));

                // With the test OTP set, SOL and then ETH withdrawals are posted straight away
                // with no further OTP request.
                Environment.SetEnvironmentVariable("RALRIBEX_TESTOTP", "1234");
                Touch(Field<SubmitImage>(AskToWithdraw(page, "100"), "BtnYes"));
                // The SOL submission has to carry the saved SOL wallet address from the account.
                Assert.True(app.Server.WaitFor(r => r.StartsWith("POST /api/GetSubmitCashoutSOL") && r.Contains("9xQeWvG816bUx9EPjHmaT23yvVM2ZWbrrpZb9PusVFin")));
                Tap(Field<View>(page, "WithdrawETHRadio"));
                Touch(Field<SubmitImage>(AskToWithdraw(page, "100"), "BtnYes"));
                Assert.True(app.Server.WaitFor(r => r.StartsWith("POST /api/GetSubmitCashoutETH")));
                Assert.Single(app.Server.Received, r => r.StartsWith("POST /api/GetWithdrawOtpCode"));
            }
            finally
            {
                // Setting a variable to null removes it, so later harnesses start without
                // test-server settings even when an assertion above fails.
                Environment.SetEnvironmentVariable("RALRIBEX_TESTSERVICEURL", null);
                Environment.SetEnvironmentVariable("RALRIBEX_TESTOTP", null);
            }
        }

        [Fact]
        public void A_pending_withdrawal_is_listed_and_cancelled_only_after_yes()
        {
            using var app = new AppHarness();
            var page = OpenWithdraw(app);
            // The withdraw button has to sit in grid column 2 of its row.
            Assert.Equal(2, Ui(() => Grid.GetColumn(Field<View>(page, "BtnWithdrawMoney"))));

            Touch(Field<SubmitImage>(page, "BtnPendingRequest"));
            Assert.True(WaitUntil(() => TopPopup is CancelWithdrawRequest));
            var list = Ui(() => Field<ListView>(TopPopup, "PendingTransList"));
            // Reads a row's view from the ListView's templated cells; each row is a Grid whose
            // third label shows the status and whose only Image is the cancel icon.
            Grid Row(int index) => (Grid)((ViewCell)((ITemplatedItemsView<Cell>)list).TemplatedItems[index]).View;
            Assert.Equal("Pending", Ui(() => Row(0).Children.OfType<Label>().ElementAt(2).Text));
            var cancelIcon = Ui(() => Row(0).Children.OfType<Image>().Single());

            // The cancel icon only opens a confirmation; No brings back the list and no cancel
            // request is sent.
            Tap(cancelIcon);
            Assert.True(WaitUntil(() => TopPopup is ConfirmationPage));
            Touch(Field<SubmitImage>(TopPopup, "ImgNo"));
            Assert.True(WaitUntil(() => TopPopup is CancelWithdrawRequest));
            Assert.DoesNotContain(app.Server.Received, r => r.StartsWith("POST /api/CancelPendingRequest"));

            // A refusal from the server is not taken for a cancel.
            Tap(Ui(() => Row(1).Children.OfType<Image>().Single()));
            Assert.True(WaitUntil(() => TopPopup is ConfirmationPage));
            Touch(Field<SubmitImage>(TopPopup, "ImgYes"));
            Assert.True(WaitUntil(() => PhoneHost.ShownOf("TOAST").Contains("Something went wrong, Please try again!!") && TopPopup is CancelWithdrawRequest));
            Assert.DoesNotContain("Withdrawal Request cancelled.", PhoneHost.ShownOf("TOAST"));

            // An answer that is no reply stops the loader and says so.
            Tap(Ui(() => Row(2).Children.OfType<Image>().Single()));
            Assert.True(WaitUntil(() => TopPopup is ConfirmationPage));
            Touch(Field<SubmitImage>(TopPopup, "ImgYes"));
            // The count of two includes the toast from the refused row above.
            Assert.True(WaitUntil(() => PhoneHost.ShownOf("TOAST").Count(t => t == "Something went wrong, Please try again!!") == 2
                && TopPopup is CancelWithdrawRequest && !Field<ActivityIndicator>(TopPopup, "ActPageLoder").IsRunning));

            // A second tap on Yes while the confirmation closes cancels once.
            Tap(cancelIcon);
            Assert.True(WaitUntil(() => TopPopup is ConfirmationPage));
            var yes = Field<SubmitImage>(TopPopup, "ImgYes");
            // A double tap on Yes, issued back to back in one Ui call, has to send exactly one
            // cancel, with the row's request ID and transaction ID.
            Ui(() => { Touch(yes); Touch(yes); });
            Assert.True(app.Server.WaitFor(r => r.StartsWith("POST /api/CancelPendingRequest") && r.Contains("\"RequestId\":7") && r.Contains("\"TransactionId\":\"TX-7\"")));
            Assert.True(WaitUntil(() => TopPopup == null));
            Assert.Contains("Withdrawal Request cancelled.", PhoneHost.ShownOf("TOAST"));
            // After a cancel the pending list is fetched again, so the server sees a second
            // pending-list request after the one made on opening.
            Assert.True(app.Server.WaitFor(r => app.Server.Received.Count(x => x.StartsWith("POST /api/GetPendingWithdrawRequest")) == 2));
            // Only one cancel request may reach the server despite the two taps.
            Assert.Single(app.Server.Received, r => r.StartsWith("POST /api/CancelPendingRequest") && r.Contains("\"RequestId\":7"));
        }

        [Fact]
        public void A_saved_bank_account_and_a_bank_document_go_with_the_withdrawal_and_the_document_is_removed()
        {
            using var app = new AppHarness();
            var page = OpenWithdraw(app);

            // Tapping the bank name opens the saved-bank list; choosing its first row closes the
            // list and fills the bank name, account number and holder name.
            Tap(Field<Label>(page, "lblSavedBankName"));
            Assert.True(WaitUntil(() => TopPopup is BankListForWithdrawPopup));
            Ui(() => Field<ListView>(TopPopup, "BankListView").NotifyRowTapped(0, null));
            Assert.True(WaitUntil(() => TopPopup == null));
            Assert.Equal("HDFC Bank", Ui(() => Field<Label>(page, "lblSavedBankName").Text));
            Assert.Equal("50100012345678", Ui(() => Field<Entry>(page, "EntryWithdrawAcctNo").Text));
            Assert.Equal("Ace Player", Ui(() => Field<Label>(page, "lblBankAccountName").Text));
            // A bank picked from the saved list locks the account number entry.
            Assert.False(Ui(() => Field<Entry>(page, "EntryWithdrawAcctNo").IsEnabled));

            string document = Path.Combine(Path.GetTempPath(), "bankproof.jpg");
            // A 2048-byte file is under the 2 MB limit; the image picker returns it on the next
            // pick.
            File.WriteAllBytes(document, new byte[2048]);
            Phone.PhoneImagePicker.NextPick = document;
            Tap(Field<Image>(page, "ImgBankDoc"));
            Assert.True(WaitUntil(() => Field<Label>(page, "lblBankDocPathName").Text == "bankproof.jpg"));
            Touch(Field<SubmitImage>(AskToWithdraw(page, "100"), "BtnYes"));
            Assert.True(WaitUntil(() => Field<View>(page, "OtpPanel").IsVisible));
            Click(Field<Button>(page, "BtnSubmitWithdrawOtp"));
            // The bank details and the document go with the ETH cashout request, the document as
            // the Base64 text of the file's bytes.
            Assert.True(app.Server.WaitFor(r => r.StartsWith("POST /api/GetSubmitCashoutETH") && r.Contains("\"SavedBankName\":\"HDFC Bank\",\"WithdrawAcctNo\":\"50100012345678\",\"BankAccountName\":\"Ace Player\"")
                && r.Contains("\"BankDocument\":\"" + Convert.ToBase64String(new byte[2048]))));

            // Deleting the document clears the shown file name and puts the add-file image back in
            // the view model.
            Tap(Field<Image>(page, "ImgDeleteBankDoc"));
            Assert.Equal("", Ui(() => Field<Label>(page, "lblBankDocPathName").Text));
            Assert.Equal("AddFiles.png", Ui(() => ((FileImageSource)Vm(page).BankDocImg).File));
        }

        [Fact]
        public void A_bank_document_over_2_MB_is_refused()
        {
            using var app = new AppHarness();
            var page = OpenWithdraw(app);
            string document = Path.Combine(Path.GetTempPath(), "bigproof.jpg");
            // Worked example: 2 × 1024 × 1024 + 200 × 1024 = 2,301,952 bytes, just over 2 MB, so
            // the pick is refused with a toast.
            File.WriteAllBytes(document, new byte[2 * 1024 * 1024 + 200 * 1024]);
            Phone.PhoneImagePicker.NextPick = document;

            Tap(Field<Image>(page, "ImgBankDoc"));

            Assert.True(WaitUntil(() => PhoneHost.ShownOf("TOAST").Contains("Please Select Document less than 2 MB")));
            // A refused document leaves the view model's byte array null, so nothing would be sent
            // with a withdrawal.
            Assert.Null(Ui(() => Vm(page).BankDocImageArray));
        }

        [Fact]
        public void The_deposit_and_the_withdraw_notes_open_from_their_tabs()
        {
            using var app = new AppHarness();
            var page = OpenWithdraw(app);

            // One popup type serves both notes; the tab it is opened from decides which of its two
            // grids shows.
            Tap(Field<Label>(page, "lblWithdrawNotes"));
            Assert.True(WaitUntil(() => TopPopup is CashierDepositNotePopup));
            Assert.True(Ui(() => Field<View>(TopPopup, "WithdrawNoteGrid").IsVisible && !Field<View>(TopPopup, "NoteGrid").IsVisible));
            // Back closes the top popup, as the phone's back button would.
            PhoneHost.Back();

            Tap(Field<Label>(page, "lblDepositNotes"));
            Assert.True(WaitUntil(() => TopPopup is CashierDepositNotePopup));
            Assert.True(Ui(() => Field<View>(TopPopup, "NoteGrid").IsVisible && !Field<View>(TopPopup, "WithdrawNoteGrid").IsVisible));
        }

        [Fact]
        public void A_transfer_to_another_player_clears_the_form_and_a_refusal_says_why()
        {
            using var app = new AppHarness();
            app.Login();
            var page = OpenCashier();
            Tap(Field<Label>(page, "lblTransferTab"));
            Assert.True(WaitUntil(() => Field<View>(page, "AddBank").IsVisible));

            // A transfer to an unknown player is refused with the server's reason, and the form
            // keeps what was typed.
            Ui(() => { Field<Entry>(page, "EntryOpponentPlayerName").Text = "Nobody"; Field<Entry>(page, "EntryOpponentPlayerChips").Text = "50"; });
            Click(Field<Button>(page, "BtnTransfer"));
            Assert.True(WaitUntil(() => PhoneHost.ShownOf("TOAST").Contains("No player named Nobody")));
            Assert.Equal("Nobody", Ui(() => Field<Entry>(page, "EntryOpponentPlayerName").Text));

            // The chips entry still holds 50 from the refused try, so only the name and comment
            // are changed before the second press.
            Ui(() => { Field<Entry>(page, "EntryOpponentPlayerName").Text = "Rookie"; Field<Entry>(page, "EntryTransferComments").Text = "for the game"; });
            Click(Field<Button>(page, "BtnTransfer"));
            Assert.True(WaitUntil(() => PhoneHost.ShownOf("TOAST").Contains("Transaction done successfully with ReferenceId P2P-1001")));
            // Chips are posted as a number with a decimal point, while the name and comment go as
            // strings.
            Assert.Contains(app.Server.Received, r => r.StartsWith("POST /api/SubmitPlayerToPlayerTransfer") && r.Contains("\"ToPlayer\":\"Rookie\",\"Chips\":50.0,\"Comments\":\"for the game\""));
            Assert.Equal("", Ui(() => Field<Entry>(page, "EntryOpponentPlayerName").Text));
            // A successful transfer clears the name and sets the chips entry back to 0.
            Assert.Equal("0", Ui(() => Field<Entry>(page, "EntryOpponentPlayerChips").Text));
        }

        [Fact]
        public void The_history_tab_lists_the_transactions()
        {
            using var app = new AppHarness();
            app.Login();
            var page = OpenCashier();

            Tap(Field<Label>(page, "lblHistoryTab"));

            var list = Ui(() => Field<CollectionView>(page, "HistoryListCollectionView"));
            Assert.True(WaitUntil(() => list.IsVisible && list.ItemsSource != null));
            // Builds a row from the item template and binds it to the last item, the same content
            // the list would show for that transaction.
            var row = Ui(() => { var grid = (Grid)list.ItemTemplate.CreateContent(); grid.BindingContext = list.ItemsSource.Cast<object>().Last(); return grid; });
            // Labels other than the third are compared exactly; the third holds a date whose text
            // depends on formatting, so only its start is checked below.
            Assert.Equal(new[] { "TRANSFER", "12.50", "P2P-1000" }, Ui(() => row.Children.OfType<Label>().Where((l, i) => i != 2).Select(l => l.Text).ToArray()));
            Assert.StartsWith("Apr 2", Ui(() => row.Children.OfType<Label>().ElementAt(2).Text));
            Assert.False(Ui(() => Field<View>(page, "EmptyHistryCollection").IsVisible));
        }

        [Fact]
        public void A_player_with_no_transactions_sees_the_empty_history_note()
        {
            using var app = new AppHarness();
            // This account has no transactions, so the history tab shows the empty note in place
            // of the list.
            app.Login("play@ralribex.test", "secret2");
            var page = OpenCashier();

            Tap(Field<Label>(page, "lblHistoryTab"));

            Assert.True(WaitUntil(() => Field<View>(page, "EmptyHistryCollection").IsVisible));
            Assert.False(Ui(() => Field<View>(page, "HistoryListCollectionView").IsVisible));
        }

        [Fact]
        public void The_dashboard_asks_for_the_balances_and_shows_the_latest_transactions()
        {
            using var app = new AppHarness();
            app.Login();
            var page = OpenCashier();
            // Balance requests are counted before the tab is opened, so the check below needs
            // exactly one new one, whatever login and the lobby have sent already.
            int balanceRequests = app.Server.Received.Count(r => r == "CREDITINFO");

            Tap(Field<Label>(page, "lblDashboardTab"));

            Assert.True(WaitUntil(() => Field<View>(page, "Profile").IsVisible && Field<ListView>(page, "listView").ItemsSource != null));
            Assert.True(app.Server.WaitFor(r => app.Server.Received.Count(x => x == "CREDITINFO") == balanceRequests + 1));
            // The chips are shown with a thousands separator on the dashboard, unlike the withdraw
            // tab.
            Assert.Equal("Chips : 2,500.50", Ui(() => Field<Label>(page, "lblDashChips").Text));
            Assert.Equal(2, Ui(() => Field<ListView>(page, "listView").ItemsSource.Cast<object>().Count()));
        }

        [Fact]
        public void The_e_mail_tab_changes_the_players_e_mail()
        {
            using var app = new AppHarness();
            app.Login();
            var page = OpenCashier();
            Tap(Field<Label>(page, "lblEmailTab"));
            Assert.True(WaitUntil(() => Field<View>(page, "ChangeEmail").IsVisible));
            Assert.Equal("Current e-mail : player@ralribex.test", Ui(() => Field<Label>(page, "lblOldEmailId").Text));

            Ui(() => Field<Entry>(page, "EntryNewEmailId").Text = "ace@ralribex.test");
            Click(Field<Button>(page, "BtnChangeEmail"));

            Assert.True(WaitUntil(() => PhoneHost.ShownOf("TOAST").Contains("E-mail changed.")));
            // The request carries both the old and the new address, the old one taken from the
            // logged-in user.
            Assert.Contains(app.Server.Received, r => r.StartsWith("POST /api/ChangeEmailAddress") && r.Contains("\"OldEmailId\":\"player@ralribex.test\",\"NewEmailId\":\"ace@ralribex.test\""));
            // After the change both the dashboard label and the e-mail tab's current-address label
            // show the new address.
            Assert.Equal("ace@ralribex.test", Ui(() => Field<Label>(page, "lblDashEmail").Text));
            Assert.Equal("Current e-mail : ace@ralribex.test", Ui(() => Field<Label>(page, "lblOldEmailId").Text));
        }

        [Fact]
        public void KYC_sends_both_documents_and_the_four_fields()
        {
            using var app = new AppHarness();
            app.Login();
            var page = OpenCashier();
            Tap(Field<Label>(page, "lblDashboardTab"));
            Assert.True(WaitUntil(() => Field<View>(page, "Profile").IsVisible));
            Click(Field<Button>(page, "BtnUploadKYC"));
            Assert.True(WaitUntil(() => TopPopup is UploadKYCDocument));
            var kyc = (UploadKYCDocument)TopPopup;

            // Each document image opens the picker, which returns the next file set here; three
            // bytes are enough for the upload.
            foreach (var name in new[] { "KYCDocument1", "KYCDocument2" })
            {
                Phone.PhoneImagePicker.NextPick = Path.Combine(Path.GetTempPath(), name + ".jpg");
                File.WriteAllBytes(Phone.PhoneImagePicker.NextPick, new byte[] { 1, 2, 3 });
                Tap(Field<Image>(kyc, name));
            }
            // The second document's bytes are waited for, since the pick is read in after the tap.
            Assert.True(WaitUntil(() => Vm(page).KYCDocumentArray2 != null));
            Ui(() =>
            {
                Field<Entry>(kyc, "lblPanNo").Text = "ABCDE1234F";
                Field<Entry>(kyc, "lblAdharNo").Text = "123412341234";
                Field<Entry>(kyc, "txt_FirstName").Text = "Ace";
                Field<Entry>(kyc, "txt_LastName").Text = "Player";
            });
            Tap(Field<Image>(kyc, "SubmitButton"));

            Assert.True(WaitUntil(() => TopPopup == null));
            // All four fields go with the documents, and Document1 carries the Base64 text of the
            // bytes 1, 2, 3.
            Assert.Contains(app.Server.Received, r => r.StartsWith("POST /api/SubmitKYCDocument")
                && r.Contains("\"PANCardNumber\":\"ABCDE1234F\",\"AdharCardNumber\":\"123412341234\",\"PlayerFirstName\":\"Ace\",\"PlayerLastName\":\"Player\",\"Document1\":\"AQID\""));
            Assert.Contains("KYC documents received.", PhoneHost.ShownOf("TOAST"));
        }
    }
}
