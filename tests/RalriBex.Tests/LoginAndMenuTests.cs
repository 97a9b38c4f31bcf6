/*
 * xUnit tests of the login page, registration, logout, quitting, and the update or maintenance
 * notice the server can push. Each test starts its own AppHarness and checks the page the app
 * shows, its toasts and popups, and the lines recorded by app.Server.
 */
using System.Linq;
using RalriBex.Views.CommanPages;
using RalriBex.Views.IPhone;
using RalriBex.Views.LOGIN;
using RalriBex.Views.Lobby;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xunit;
using static RalriBex.Tests.AppHarness;
using PhoneHost = Phone.Phone;

namespace RalriBex.Tests
{
    public class LoginAndMenuTests
    {
        [Fact]
        public void A_right_password_reaches_the_lobby_with_the_balance_and_a_wrong_one_is_refused()
        {
            using var app = new AppHarness();
            var login = Ui(() => Application.Current.MainPage);

            // A wrong password leaves the same login page in place, with the error shown in
            // lblError.
            app.Login(password: "wrong");
            Assert.Same(login, Ui(() => Application.Current.MainPage));
            Assert.Equal("Wrong e-mail or password", Ui(() => Field<Label>(login, "lblError").Text));

            app.Login();
            Assert.IsType<MainTabPage>(Ui(() => Application.Current.MainPage));
            // Logging in with the default account shows the balance with thousands separators and
            // two decimals.
            Assert.Equal("2,500.50", Ui(() => App.objMainUserViewModel.PlayerChipDisplay));
            // Login goes over the socket as a tab-separated LOGIN line holding the e-mail and
            // password.
            Assert.Contains("LOGIN\tplayer@ralribex.test\tsecret1", app.Server.Received);
        }

        [Fact]
        public void Registering_needs_the_terms_accepted_and_the_terms_page_opens()
        {
            using var app = new AppHarness();
            var login = Ui(() => Application.Current.MainPage);
            // The link to registration is the last Label in the login page's StackLayout.
            Tap(Ui(() => ((StackLayout)((ContentPage)login).Content).Children.OfType<Label>().Last()));
            Assert.True(WaitUntil(() => Application.Current.MainPage.Navigation.ModalStack.LastOrDefault() is IPhoneRegister));
            var register = Ui(() => (IPhoneRegister)Application.Current.MainPage.Navigation.ModalStack.Last());
            var button = Ui(() => Field<Image>(register, "Btn_RegisterUser"));
            Ui(() => { Field<Entry>(register, "Email").Text = "new@ralribex.test"; Field<Entry>(register, "txt_Password").Text = "pw12345"; });

            // Without the terms accepted, register only toasts and sends no registration request.
            Tap(button);
            Assert.Contains("Please accept the Terms of Service", PhoneHost.ShownOf("TOAST"));
            Assert.DoesNotContain(app.Server.Received, r => r.StartsWith("POST /api/RegisterUserIPhone"));

            // The terms text opens in a web-view popup, which Back closes.
            Tap(Field<Label>(register, "AcceptPrivacy"));
            Assert.True(WaitUntil(() => TopPopup is ProfileWebView));
            PhoneHost.Back();

            Tap(Field<Image>(register, "AcceptBtn"));
            Tap(button);
            // A successful registration closes the register modal and toasts.
            Assert.True(WaitUntil(() => !Application.Current.MainPage.Navigation.ModalStack.Any()));
            Assert.Contains("Registered, you can log in now", PhoneHost.ShownOf("TOAST"));
        }

        [Fact]
        public void Logging_out_goes_back_to_the_login_page_and_tells_the_server()
        {
            using var app = new AppHarness();
            app.Login();

            app.Logout();

            Assert.True(WaitUntil(() => Application.Current.MainPage is LoginPage));
            // Logging out sends LOGOUT with the user's e-mail and leaves no popup open.
            Assert.True(app.Server.WaitFor(r => r.StartsWith("LOGOUT\tplayer@ralribex.test")));
            Assert.Empty(Ui(() => PopupNavigation.Instance.PopupStack));
        }

        [Fact]
        public void Quitting_logs_out_closes_the_socket_and_closes_the_app()
        {
            using var app = new AppHarness();
            app.Login();

            // Back on the main page asks whether to close the app.
            PhoneHost.Back();
            Assert.True(WaitUntil(() => TopPopup is CloseApplicationPopup));
            Touch(Field<TouchEffect.TouchView>(TopPopup, "ImgYes"));

            // Waits up to 5000 ms for the app to close. The logout must have been sent and the
            // socket disconnected.
            Assert.True(PhoneHost.Closed.Wait(5000));
            Assert.True(app.Server.WaitFor(r => r.StartsWith("LOGOUT")));
            Assert.False(Ui(() => App.objMainUserViewModel.objAsyncSocketClient.IsConnected));
        }

        /// <summary>
        /// Each status the server pushes has its own message and its own visible button.
        /// </summary>
        [Theory]
        [InlineData("UPDATE", "ImgUpdate", "RalriBex has a new version,Please update it!")]
        [InlineData("MAINTANANCE", "ImgMaintanance", "RalriBex is under maintanance!")]
        public void The_server_can_ask_for_an_update_or_announce_maintenance(string status, string button, string message)
        {
            using var app = new AppHarness();
            app.Login();

            // The status arrives as a tab-separated APPSTATUS line pushed by the server.
            app.Server.Push("APPSTATUS\t" + status);

            Assert.True(WaitUntil(() => TopPopup is UpdateAppVersion));
            Assert.Equal(message, Ui(() => Field<Label>(TopPopup, "lblMessage").Text));
            Assert.True(Ui(() => Field<View>(TopPopup, button).IsVisible));
        }
    }
}
