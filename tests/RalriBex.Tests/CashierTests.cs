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
    public class CashierTests
    {
        /// <summary>Opens the cashier as the top bar's balance does (HomeLobby.OnOpenCashierTapped).</summary>
        static CashierHomePage OpenCashier()
        {
            Ui(() => Application.Current.MainPage.Navigation.PushModalAsync(new CashierHomePage("DEPOSIT")));
            Assert.True(WaitUntil(() => Application.Current.MainPage.Navigation.ModalStack.LastOrDefault() is CashierHomePage));
            return Ui(() => (CashierHomePage)Application.Current.MainPage.Navigation.ModalStack.Last());
        }

        static CashierViewModel Vm(CashierHomePage page) => Field<CashierViewModel>(page, "vm");

        static void Click(Button button) => Ui(() => ((IButtonController)button).SendClicked());

        static bool Shown(CashierHomePage page, string panel) => Ui(() => Field<View>(page, panel).IsVisible);

        [Fact]
        public void The_cashier_opens_on_deposit_and_each_tab_header_shows_its_tab()
        {
            using var app = new AppHarness();
            app.Login();

            var page = OpenCashier();

            Assert.True(WaitUntil(() => Field<View>(page, "DepositMoney").IsVisible));
            Assert.Equal("DEPOSIT", Ui(() => Field<Label>(page, "lblTabTitle").Text));
            Tap(Field<Label>(page, "lblHistoryTab"));
            Assert.True(WaitUntil(() => Field<View>(page, "History").IsVisible && !Field<View>(page, "DepositMoney").IsVisible));
            Assert.Equal(1, Ui(() => Field<BoxView>(page, "HistoryBox").Opacity));
            Assert.Equal(0, Ui(() => Field<BoxView>(page, "DepositBox").Opacity));
            Assert.Empty(PhoneHost.Errors);
        }
    }
}
