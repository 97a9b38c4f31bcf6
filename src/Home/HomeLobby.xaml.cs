/*
 * A lobby page that binds to a GameLobbyViewModel and reacts to two messages sent with the current
 * App as sender. On "LoadValuesAfterLogin" it sets the banner sources. For accounts where
 * ModCommon.IsPlayMoneyUser is false, it also loads reward details and shows the notification
 * popup, and it hooks the admin-message toast. Taps open the cashier, notification, gift, profile
 * or tournament-detail screens, and the game buttons animate and then send navigation messages.
 * Two menu views, picked by IsPlayMoneyUser, are shown or hidden together with FrameTourn. The
 * reward fields are filled asynchronously and are read later by the gift tap.
 */
using RalriBex.Models;
using RalriBex.UtilityClasses;
using RalriBex.ViewModels.Lobby;
using RalriBex.Views.CommanPages;
using RalriBex.Views.GlobalTournaments;
using RalriBex.Views.Profile;
using Newtonsoft.Json;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.Xaml;

namespace RalriBex.Views.Home
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomeLobby : ContentPage, System.IDisposable
    {
        /// <summary>
        /// Created with the page and set as BindingContext, it also serves GetRewardsDetails, so
        /// every reward lookup goes through this one instance.
        /// </summary>
        readonly GameLobbyViewModel vm = new GameLobbyViewModel();
        private MTTTables MTTListObj;
        /// <summary>
        /// Shared by the cashier, bell and gift handlers, so while one of them is awaiting its
        /// push, taps on any of the three are ignored until it returns.
        /// </summary>
        private bool IsClicked;

        private Animation RequestAnimation = new Animation();
        /// <summary>
        /// These defaults stay in use until GetRewardsDetails replaces them, so a gift tap before
        /// the lookup finishes opens this URL and title and records version 0.
        /// </summary>
        private string RewardsURL = ModCommon.BaseURL + "/app/rewards.asp";
        private string RewardsTitle = "Rewards";
        private int RewardsVersion = 0;
        private RewardDetails ObjRewardsData;
        /// <summary>
        /// A SafeFileHandle over IntPtr.Zero with ownsHandle false; releasing it closes no OS
        /// handle, and it is disposed only on the Dispose(true) path.
        /// </summary>
        private System.Runtime.InteropServices.SafeHandle handle = new Microsoft.Win32.SafeHandles.SafeFileHandle(IntPtr.Zero, false);
        public HomeLobby()
        {
            // The view model is assigned before InitializeComponent, so XAML bindings find it as
            // soon as they are created.
            BindingContext = vm;
            InitializeComponent();
            // Subscriptions are made once per page instance, keyed on the current App as sender.
            // Each "LoadValuesAfterLogin" message re-runs the handler; the DisplayAdminMessages
            // handler is the one static method, attached once, so each admin message is toasted once.
            MessagingCenter.Subscribe<App>(Xamarin.Forms.Application.Current as App, "LoadValuesAfterLogin", sender =>
            {
                try
                {
                    // Banners are set for every user, while the rewards lookup and the popup run
                    // only when IsPlayMoneyUser is false.
                    SetLeaderBoardPage();
                    if (!ModCommon.IsPlayMoneyUser)
                    {
                        GetRewardsDetails();
                        ShowNotifications();
                    }

                    // If the user view model does not exist yet, no handler is attached this time,
                    // and a later "LoadValuesAfterLogin" message tries again.
                    if (App.objMainUserViewModel != null)
                    {
                        App.objMainUserViewModel.DisplayAdminMessages -= DisplayAdminMSG;
                        App.objMainUserViewModel.DisplayAdminMessages += DisplayAdminMSG;
                    }
                }
                catch (Exception ex)
                {
                    // The exception is logged and swallowed, so a failure in this handler does not
                    // reach the code that sent the message.
                    ModCommon.TraceLog("Error HomePage MessagingCenter LoadValuesAfterLogin " + ex.Message);
                }
            });

            // Each "SetMenuOptionTabActive" message flips the menu's visibility through Menuoption
            // rather than setting it to a fixed state.
            MessagingCenter.Subscribe<App>(Xamarin.Forms.Application.Current as App, "SetMenuOptionTabActive", sender =>
            {
                Menuoption();
            });
        }

        /// <summary>
        /// Queues the popup push on the main thread and returns at once, so callers do not wait for
        /// the popup, and push failures are only logged inside the queued work.
        /// </summary>
        private void ShowNotifications()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new NotificationBaners(), true);
                }
                catch (Exception ex)
                {
                    ModCommon.TraceLog("Error HomePage-ShowNotifications " + ex.Message);
                }
            });
        }
        /// <summary>
        /// Every time the page appears, the menu and FrameTourn are forced hidden, so a menu left
        /// open does not reappear when the user comes back to this page.
        /// </summary>
        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                MenuOption_OnMenuClicked(false);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error HomePage-OnAppearing " + ex.Message);
            }
        }

        /// <summary>
        /// Picks banner pages by IsPlayMoneyUser: true loads the topbanner-ios and bottombanner-ios
        /// pages, false loads the -android ones. Both are built on ModCommon.BaseURL. With no await
        /// in its body, it runs to completion synchronously.
        /// </summary>
        public async void SetLeaderBoardPage()
        {
            try
            {
                var objEncryption = new Encryption();
                var rowdata = "name=" + App.objMainUserViewModel.UserEmail + "&id=" + App.objMainUserViewModel.SkinID;
                objEncryption.Encrypt(rowdata);
                if (ModCommon.IsPlayMoneyUser)
                {
                    CV_TopAdvertiseBanner.Source = ModCommon.BaseURL + "/APP/mobile/topbanner-ios.asp";
                    CV_BottomAdvertiseBanner.Source = ModCommon.BaseURL + "/APP/mobile/bottombanner-ios.asp";
                }
                else
                {
                    CV_TopAdvertiseBanner.Source = ModCommon.BaseURL + "/APP/mobile/topbanner-android.asp";
                    CV_BottomAdvertiseBanner.Source = ModCommon.BaseURL + "/APP/mobile/bottombanner-android.asp";
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error HomePage SetLeaderBoardPage " + ex.Message);
            }
        }

        /// <summary>
        /// Opens the cashier with "DEPOSIT" unless a CashierHomePage is already on top of the modal
        /// stack. For example, an empty stack or one ending in another page leads to a push, while
        /// a stack ending in CashierHomePage skips the push and only clears the flag.
        /// </summary>
        private async void OnOpenCashierTapped(object sender, EventArgs args)
        {
            try
            {
                if (!IsClicked)
                {
                    IsClicked = true;
                    if (Navigation.ModalStack.Count == 0 || Navigation.ModalStack.Last().GetType() != typeof(RalriBex.Views.Cashier.CashierHomePage))
                    {
                        await Navigation.PushModalAsync(new RalriBex.Views.Cashier.CashierHomePage("DEPOSIT"));
                    }
                    IsClicked = false;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error HomePage OnOpenCashierTapped " + ex.Message);
            }
        }
        /// <summary>
        /// Shows the same popup as ShowNotifications, but awaits it under the IsClicked guard
        /// instead of queuing it on the main thread.
        /// </summary>
        private async void OnBellTap(object sender, EventArgs args)
        {
            try
            {
                if (!IsClicked)
                {
                    IsClicked = true;
                    await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new NotificationBaners(), true);
                    IsClicked = false;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error HomePage OnBellTap " + ex.Message);
            }
        }
        /// <summary>
        /// Opens the gift popup with the current reward title and link. After the push completes,
        /// it stores RewardsVersion in SettingsImplementationChanges.GiftVersionCode, so the stored
        /// code matches the reward shown.
        /// </summary>
        private async void OnGiftTap(object sender, EventArgs args)
        {
            try
            {
                if (!IsClicked)
                {
                    IsClicked = true;
                    await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new GiftPopup(RewardsTitle, RewardsURL), true);
                    IsClicked = false;
                    SettingsImplementationChanges.GiftVersionCode = this.RewardsVersion;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error HomePage OnBellTap " + ex.Message);
            }
        }
        /// <summary>
        /// A background tap only closes things: whichever menu matches IsPlayMoneyUser is hidden
        /// together with FrameTourn if it is visible, and nothing is ever opened here.
        /// </summary>
        private void OnImageBGTap(object sender, EventArgs args)
        {
            try
            {
                if (ModCommon.IsPlayMoneyUser)
                {
                    if (IPhoneMenuOption.IsVisible)
                    {
                        IPhoneMenuOption.IsVisible = false;
                        FrameTourn.IsVisible = false;
                    }
                }
                else
                {
                    if (MenuOption.IsVisible)
                    {
                        MenuOption.IsVisible = false;
                        FrameTourn.IsVisible = false;
                    }
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error HomePage OnImageBGTap " + ex.Message);
            }
        }

        /// <summary>
        /// FrameTourn always follows the menu's new state. For example, if the menu is hidden, both
        /// become visible, and the next call hides both.
        /// </summary>
        public void Menuoption()
        {
            try
            {
                if (ModCommon.IsPlayMoneyUser)
                {
                    if (IPhoneMenuOption.IsVisible)
                    {
                        IPhoneMenuOption.IsVisible = false;
                        FrameTourn.IsVisible = false;
                    }
                    else
                    {
                        IPhoneMenuOption.IsVisible = true;
                        FrameTourn.IsVisible = true;
                    }
                }
                else
                {
                    if (MenuOption.IsVisible)
                    {
                        MenuOption.IsVisible = false;
                        FrameTourn.IsVisible = false;
                    }
                    else
                    {
                        MenuOption.IsVisible = true;
                        FrameTourn.IsVisible = true;
                    }
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error HomePage Menuoption " + ex.Message);
            }
        }

        /// <summary>
        /// A tap whose Item is null is ignored, and anything else is handed to OpenTourneyDetails.
        /// </summary>
        private async void Handle_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                if (e.Item != null)
                {
                    await OpenTourneyDetails(e.Item);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error HomeLobby-Handle_ItemTapped " + ex.Message);
            }
        }

        /// <summary>
        /// The returned task completes as soon as the work is queued with BeginInvokeOnMainThread,
        /// so awaiting it does not wait for the page to open. The outer catch sees only failures to
        /// queue, and a TournamentGameDetails already on top of the modal stack is not pushed
        /// again.
        /// </summary>
        public async Task OpenTourneyDetails(object TournamentData)
        {
            try
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    try
                    {
                        if (Navigation.ModalStack.Count == 0 || Navigation.ModalStack.Last().GetType() != typeof(TournamentGameDetails))
                        {
                            // TourID and IsPassword are read through dynamic, so any item type with
                            // those members works; a missing member fails at run time and is only
                            // logged by the inner catch.
                            await Navigation.PushModalAsync(new TournamentGameDetails(((dynamic)TournamentData).TourID, true, ((dynamic)TournamentData).IsPassword));
                        }
                    }
                    catch (Exception ex)
                    {
                        ModCommon.TraceLog("Error HomeLobby-OpenTourneyLobby[INNER] " + ex.Message);
                    }
                });

            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error HomeLobby OpenTourneyLobby" + ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// Being static, it holds no reference to a page instance; it shows each message as a short
        /// toast on the main thread and logs failures there.
        /// </summary>
        private static void DisplayAdminMSG(string obj)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    CustomToast.ShortMessage(obj);
                }
                catch (Exception ex)
                {
                    ModCommon.TraceLog("Error HomeLobby DisplayAdminMSG" + ex.Message + ex.StackTrace);
                }
            });

        }

        /// <summary>
        /// Unlike Menuoption, this sets the state explicitly: true shows the menu matching
        /// IsPlayMoneyUser together with FrameTourn, and false hides both.
        /// </summary>
        private void MenuOption_OnMenuClicked(bool IsClick)
        {
            try
            {
                if (ModCommon.IsPlayMoneyUser)
                {
                    if (IsClick)
                    {
                        IPhoneMenuOption.IsVisible = true;
                        FrameTourn.IsVisible = true;
                    }
                    else
                    {
                        IPhoneMenuOption.IsVisible = false;
                        FrameTourn.IsVisible = false;
                    }
                }
                else
                {
                    if (IsClick)
                    {
                        MenuOption.IsVisible = true;
                        FrameTourn.IsVisible = true;
                    }
                    else
                    {
                        MenuOption.IsVisible = false;
                        FrameTourn.IsVisible = false;
                    }
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error HomeLobby-MenuOption_OnMenuClicked " + ex.Message);
            }
        }
        /// <summary>
        /// As an async void method, it lets callers continue before the rewards arrive, and the
        /// fields change whenever the view model's call completes. A null result leaves the
        /// previous values in place. If the version conversion throws, the title and link have
        /// already been updated while RewardsVersion keeps its old value, and the error is only
        /// logged.
        /// </summary>
        public async void GetRewardsDetails()
        {
            try
            {
                ObjRewardsData = await vm.GetRewardDetails();
                if (ObjRewardsData != null)
                {
                    RewardsTitle = ObjRewardsData.Title;
                    RewardsURL = ObjRewardsData.PageLink;
                    RewardsVersion = Convert.ToInt32(ObjRewardsData.Version);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error HomeLobby-GetRewardsDetails " + ex.Message);
            }
        }
        public void PlayNewGiftAnimation()
        {
        }

        internal Animation GiftAnimation()
        {
            return new Animation();
        }

        #region NICKNAME_TAPPED
        /// <summary>
        /// isBackBtnVisible is set before the push, and the push is not awaited, so a failure after
        /// the navigation starts is not seen by this catch.
        /// </summary>
        private void OnNickname_Tapped(object sender, EventArgs e)
        {
            try
            {
                App.objMainUserViewModel.isBackBtnVisible = true;
                Navigation.PushModalAsync(new ProfilePage());
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error HomeLobby-OnNickname_Tapped " + ex.Message);
            }
        }
        #endregion

        #region GameProcessButton_Clicked

        /// <summary>
        /// The button shrinks to 0.6 over 100 ms and grows back over 100 ms, and only after both
        /// animations finish, about 200 ms, is "SETCASHGAMEPAGE" sent.
        /// </summary>
        private async void Onbtn_cashgamesClick(object sender, EventArgs e)
        {
            try
            {
                await btncashgames.ScaleTo(0.6, 100);
                await btncashgames.ScaleTo(1, 100);
                MessagingCenter.Send<App>(Xamarin.Forms.Application.Current as App, "SETCASHGAMEPAGE");
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog(ex.Message);
            }
        }

        /// <summary>
        /// Uses the same press animation, then sends "SETTURNIESPAGE", the same message
        /// Onbtn_TourniesClick sends.
        /// </summary>
        private async void Onbtn_freerollsClick(object sender, EventArgs e)
        {
            try
            {
                await btnfreerolls.ScaleTo(0.6, 100);
                await btnfreerolls.ScaleTo(1, 100);
                MessagingCenter.Send<App>(Xamarin.Forms.Application.Current as App, "SETTURNIESPAGE");
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog(ex.Message);
            }
        }

        /// <summary>
        /// Only the press animation and a long toast run here; no message is sent and no page is
        /// opened.
        /// </summary>
        private async void Onbtn_NFTClick(object sender, EventArgs e)
        {
            try
            {
                await btnNFT.ScaleTo(0.6, 100);
                await btnNFT.ScaleTo(1, 100);
                CustomToast.LongMessage("Coming Soon ...!");
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog(ex.Message);
            }
        }

        /// <summary>
        /// Same animation timing as the other game buttons, followed by the "SETTURNIESPAGE"
        /// message.
        /// </summary>
        private async void Onbtn_TourniesClick(object sender, EventArgs e)
        {
            try
            {
                await btnTournies.ScaleTo(0.6, 100);
                await btnTournies.ScaleTo(1, 100);
                MessagingCenter.Send<App>(Xamarin.Forms.Application.Current as App, "SETTURNIESPAGE");
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog(ex.Message);
            }
        }

        #endregion
        #region IDisposable Support
        private bool disposed = false; // To detect redundant calls

        /// <summary>
        /// The finalizer takes the non-disposing path, so the handle, a managed object, is left
        /// to its own finalizer.
        /// </summary>
        ~HomeLobby()
        {
            Dispose(false);
        }

        /// <summary>
        /// After the managed cleanup, SuppressFinalize keeps the finalizer from running
        /// Dispose(false) later for the same object.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The disposed flag turns every call after the first into a no-op, and the handle is
        /// disposed only when called with disposing true.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposed)
            {
                return;
            }

            if (disposing)
            {
                handle.Dispose();
                // Free any other managed objects here.
            }
            disposed = true;
        }
        #endregion

    }
}
