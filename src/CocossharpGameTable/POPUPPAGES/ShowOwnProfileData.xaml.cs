/*
 * Shows the user's own name and id at a game table, with a grid of emojis to pick from. On
 * appearing, it copies PlayerName and PlayerID into the view model, fills the grid from
 * AnimationCLS.objOwnEmojiSpriteBtn, and starts loading table profile data without waiting for it.
 * Tapping an emoji raises PopupCommand, then PopupClose, then pops the top popup. The close button
 * does the same without the command.
 */
using System;
using System.Linq;
using DLToolkit.Forms.Controls;
using RalriBex.Models;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using RalriBex.UtilityClasses;
using RalriBex.ViewModels.GameTables;
using System.Runtime.InteropServices;

namespace RalriBex.Views.CocossharpGameTable.POPUPPAGES
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ShowOwnProfileData : global::Rg.Plugins.Popup.Pages.PopupPage, IDisposable
    {
        public event PopupCloseDelegate PopupClose;
        public event PopupCommandDelegate PopupCommand;
        public dynamic objEmoji;
        public dynamic PlayerName;
        public dynamic PlayerID;
        public object EmojiLeft;
        public object TimeBankLeft;
        public bool IsPageOpen;
        /// <summary>
        /// This is the binding context. It is assigned before InitializeComponent so that the XAML
        /// bindings resolve against it.
        /// </summary>
        GameTablePopupViewModel vm = new GameTablePopupViewModel();
        ProfileDataOnTable ObjProfileData;
        SetPlayerAvatarPopup ObjSetPlayerAvatarPopup;
        bool disposed;
        /// <summary>
        /// This wraps IntPtr.Zero with ownsHandle false. It is released only through Dispose(true).
        /// </summary>
        SafeHandle handle = new Microsoft.Win32.SafeHandles.SafeFileHandle(IntPtr.Zero, false);
        public ShowOwnProfileData()
        {
            try
            {
                BindingContext = vm;
                InitializeComponent();
                // The avatar popup is created once and reused. Its IsPageOpen flag stops it from
                // being pushed twice.
                ObjSetPlayerAvatarPopup = new SetPlayerAvatarPopup();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error  ShowOwnEmojiPopup ShowOwnEmojiPopup " + ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// Nothing awaits this method, so ObjProfileData stays null until the call finishes. Any
        /// failure is swallowed and leaves it unchanged.
        /// </summary>
        public async void GetProfileData()
        {
            try
            {
                ObjProfileData = await vm.GetProfileDataOnTable(App.objMainUserViewModel.UserId);
            }
            catch (Exception)
            {
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            try
            {
                GetUserProfile();
                OwnEmojiItemList.FlowItemsSource = AnimationCLS.objOwnEmojiSpriteBtn.ToList();
                // Index 0 throws on an empty emoji list. The catch logs it, and GetProfileData is
                // then skipped.
                OwnEmojiItemList.FlowScrollTo(OwnEmojiItemList.FlowItemsSource[0], ScrollToPosition.Start, false);
                GetProfileData();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error  ShowOwnEmojiPopup OnAppearing " + ex.Message + ex.StackTrace);
            }
        }

        public async void GetUserProfile()
        {
            try
            {
                // PlayerName and PlayerID must be set before the page appears, because they are
                // copied only here.
                vm.lblUserName = PlayerName;
                vm.lblUserId = PlayerID;
            }
            catch (Exception)
            {
            }
        }

        void Handle_EmojiItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                // Key is bound at runtime. An item without it throws, the catch logs it, and the
                // popup stays open.
                dynamic selectedEmoji = e.Item;
                // Copying the delegate first keeps the null check and the call on the same handler
                // list. Listeners receive an array such as {"EMOJI", objEmoji as text, the tapped
                // item's Key, "ISOWNEMOJI"}.
                PopupCommandDelegate handler = PopupCommand;
                if (handler != null)
                    handler(new string[] { "EMOJI", Convert.ToString(objEmoji), Convert.ToString(selectedEmoji.Key), "ISOWNEMOJI" });

                PopupClose?.Invoke();
                // The count check avoids popping an empty stack. PopAsync removes whichever popup
                // is on top and is not awaited.
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    PopupNavigation.Instance.PopAsync();
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error  ShowOwnEmojiPopup Handle_EmojiItemTapped " + ex.Message + ex.StackTrace);
            }
        }

        void OnProfileClick(object sender, EventArgs args)
        {
            try
            {
                // Play-money users cannot open the avatar popup. The flag is set before the push
                // so repeated taps cannot stack it.
                if (!ModCommon.IsPlayMoneyUser && !ObjSetPlayerAvatarPopup.IsPageOpen)
                {
                    ObjSetPlayerAvatarPopup.IsPageOpen = true;
                    PopupNavigation.Instance.PushAsync(ObjSetPlayerAvatarPopup);
                }
            }
            catch (Exception)
            {
            }
        }

        void OnBtnClosePopup(object sender, EventArgs args)
        {
            try
            {
                PopupClose?.Invoke();
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    PopupNavigation.Instance.PopAsync();
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error  ShowOwnEmojiPopup OnBtnClosePopup " + ex.Message + ex.StackTrace);
            }

        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            // IsPageOpen is cleared only here.
            IsPageOpen = false;
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning false lets the default back-button handling run.
            return false;
        }

        ~ShowOwnProfileData()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);

        }
        /// <summary>
        /// The disposed flag makes repeat calls do nothing. The finalizer path passes false, so
        /// handle is disposed only through Dispose().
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
            }
            disposed = true;
        }
    }

}
