/*
 * A popup that lists a player's pending withdrawal transactions and lets them cancel one. Tapping
 * a row's image stores that row and opens a confirmation popup. When the confirmation page raises
 * PopupClose, OnConfirmCancel sends a CancelPendingRequest call for the stored row. On a "Success"
 * reply it shows a toast, raises RefreshWithdrawTab and removes this popup from the popup stack.
 * The bindable IsInProcess flag stays true while the call runs.
 */
using System;
using System.Linq;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using RalriBex.Models;
using RalriBex.ViewModels;
using RalriBex.UtilityClasses;
using RalriBex.WebCall;
using Newtonsoft.Json;
using System.Threading.Tasks;
using RalriBex.LanguageHelpers;
using Rg.Plugins.Popup.Pages;
using RalriBex.Views.CommanPages;

namespace RalriBex.Views.Cashier
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CancelWithdrawRequest : PopupPage
    {
        /// <summary>
        /// The row picked by the last tap. OnCancelRequest sets it and OnConfirmCancel reads its
        /// RequestId and TransId, so it must be set before the confirmation fires.
        /// </summary>
        PendingTransList ObjPendingTransList;
        public event RefreshWithdrawTabDelegate RefreshWithdrawTab;
        public bool IsPageOpen;
        ConfirmationPage ObjConfirmationPage;

        /// <summary>
        /// Bindable so the XAML can react while the cancel call runs. It defaults to false and is
        /// cleared on the reply path and on the exception path.
        /// </summary>
        public static readonly BindableProperty IsInProcessProperty = BindableProperty.Create(nameof(IsInProcess), typeof(bool), typeof(CancelWithdrawRequest), defaultValue: false, BindingMode.OneWay);
        public bool IsInProcess
        {
            get { return (bool)GetValue(IsInProcessProperty); }
            set { SetValue(IsInProcessProperty, value); }
        }

        public CancelWithdrawRequest(PlayerPendingTransactions ObjPendingWithdrawTrans)
        {
            // The page is its own binding context, so XAML bindings such as IsInProcess resolve
            // against this class's properties.
            BindingContext = this;

            InitializeComponent();

            // Each pending transaction becomes the binding context of its row, which
            // OnCancelRequest later reads back from the tapped image.
            PendingTransList.ItemsSource = ObjPendingWithdrawTrans.ObjPendingTransactions;
        }

        private void OnBtnClosePopup(Object sender, EventArgs args)
        {
            ClosePopup();
        }

        private void OnCancelRequest(object sender, EventArgs e)
        {
            try
            {
                // Cleared first, so a failed cast leaves no stale row from an earlier tap.
                ObjPendingTransList = null;

                // A sender that is not an Image throws here, and the exception is only logged.
                var tappedImage = (Image)sender;
                ObjPendingTransList = (PendingTransList)tappedImage.BindingContext;
                // Only a row with a binding context leads on to the confirmation.
                if (ObjPendingTransList != null)
                {
                    ShowConfirmationoPopup();
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CancelWithdrawRequest OnCancelRequest " + ex.Message.ToString() + ex.StackTrace);
            }
        }

        public async void ShowConfirmationoPopup()
        {
            try
            {
                // Keeps a second confirmation from stacking while one is still open, as on a quick
                // double tap.
                if (ObjConfirmationPage != null && ObjConfirmationPage.IsPageOpen) return;

                ObjConfirmationPage = new ConfirmationPage();
                ObjConfirmationPage.IsPageOpen = true;
                // Each new confirmation page gets its own subscription, and raising PopupClose
                // runs the cancel call for the stored row.
                ObjConfirmationPage.PopupClose += OnConfirmCancel;
                await PopupNavigation.Instance.PushAsync(ObjConfirmationPage, true);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CancelWithdrawRequest ShowConfirmationoPopup " + ex.Message.ToString() + ex.StackTrace);
            }
        }

        public async Task OnConfirmCancel()
        {
            try
            {
                IsInProcess = true;

                CancelPendingRequestFilter obj = new CancelPendingRequestFilter
                {
                    SkinId = App.objMainUserViewModel.SkinID,
                    RequestId = ObjPendingTransList.RequestId,
                    TransactionId = ObjPendingTransList.TransId,
                    NickName = App.objMainUserViewModel.UserEmail,
                    IPAddress = ModCommon.MyIPAddress
                };
                var response = await WebServiceCall.GetDataFromAPI("CancelPendingRequest", obj);
                // Only a reply whose Status says "Success" counts as cancelled; a refusal or a
                // body of "null" shows the retry message.
                var responseResult = JsonConvert.DeserializeObject<CashierReply>(response);
                if (responseResult?.Status == "Success")
                {
                    CustomToast.ShortMessage("Withdrawal Request cancelled.");
                    // Subscribers are told before the popup is removed, so they can reload the
                    // withdraw list.
                    RefreshWithdrawTab?.Invoke();
                    ClosePopup();
                }
                else
                {
                    CustomToast.ShortMessage("Something went wrong, Please try again!!");
                }

                IsInProcess = false;
            }
            catch (Exception ex)
            {
                IsInProcess = false;
                CustomToast.ShortMessage("Something went wrong, Please try again!!");
                ModCommon.TraceLog("Error CancelWithdrawRequest OnConfirmCancel " + ex.Message.ToString() + ex.StackTrace);
            }
        }

        public void ClosePopup()
        {
            try
            {
                // Removes the page only while it is on the stack, so a second call, or a call
                // after the page has already gone, does nothing.
                if (PopupNavigation.Instance.PopupStack.Contains(this))
                {
                    PopupNavigation.Instance.RemovePageAsync(this, true);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CancelWithdrawRequest ClosePopup " + ex.Message.ToString());
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Cleared whenever the popup leaves the screen, whether through ClosePopup or the
            // close button.
            IsPageOpen = false;
        }
    }
    /// <summary>
    /// A parameterless callback with no result, raised after a cancel succeeds.
    /// </summary>
    public delegate void RefreshWithdrawTabDelegate();
}
