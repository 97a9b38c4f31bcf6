/*
 * A confirmation popup for folding. Confirming raises PopupCommand with a one-element array
 * holding "FOLD" and then closes the popup; cancel and close only close it. The constructor,
 * lifecycle overrides and button handlers each catch exceptions and log them through
 * ModCommon.TraceLog, so failures there do not propagate. The disposal methods share a disposed
 * flag, and only an explicit Dispose call releases the handle.
 */
using RalriBex.UtilityClasses;
using RalriBex.Views.CocossharpGameTable.POPUPPAGES;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace RalriBex.Views.GameTables.SubViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FoldCheckPopup : PopupPage
    {
        /// <summary>
        /// Subscribers receive an array of command words. The null-conditional invoke skips the
        /// call when nothing is subscribed.
        /// </summary>
        public event PopupCommandDelegate PopupCommand;
        bool disposed = false;
        public object ObjFormdata;
        /// <summary>
        /// Released only through Dispose(true). The false argument means this wrapper does not own
        /// the underlying handle.
        /// </summary>
        System.Runtime.InteropServices.SafeHandle handle = new Microsoft.Win32.SafeHandles.SafeFileHandle(IntPtr.Zero, false);

        public FoldCheckPopup()
        {
            try
            {
                InitializeComponent();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error FoldCheckPopup InitializeComponent" + ex.Message.ToString());
            }

        }
        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error FoldCheckPopup OnAppearing" + ex.Message.ToString());
            }

        }
        protected override void OnDisappearing()
        {
            try
            {
                base.OnDisappearing();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error FoldCheckPopup OnDisappearing " + ex.Message.ToString());
            }
        }
        private void OnBtnConfirmPopup(TouchEffect.TouchView sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {
                //Call to actual Method
                PopupCommand?.Invoke(new string[] { "FOLD" });
                // Subscribers run synchronously before the pop, so they handle the fold while this
                // popup is still on the stack.
                ClosePopup();//Close Popup
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error FoldCheckPopup OnBtnFoldPopup" + ex.Message.ToString());
            }
        }
        private void OnBtnCancelPopup(TouchEffect.TouchView sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {
                ClosePopup();//Close Popup
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error FoldCheckPopup OnBtnCheckPopup" + ex.Message.ToString());
            }
        }
        private void OnBtnClosePopup(Object sender, EventArgs args)
        {
            try
            {
                ClosePopup();//Close Popup
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error FoldCheckPopup-OnBtnClosePopup " + ex.Message.ToString());
            }

        }
        private void ClosePopup()
        {

            // PopAsync removes the topmost popup, which is this one unless another popup was
            // opened above it.
            if (PopupNavigation.Instance.PopupStack.Count > 0)
            {
                // The returned task is not awaited, so ClosePopup returns before the closing
                // animation finishes.
                PopupNavigation.Instance.PopAsync(true);
            }
        }
        ~FoldCheckPopup()
        {
            Dispose(false);
        }
        public void Dispose()
        {
            Dispose(true);
            // This stops the finalizer from calling Dispose(false) again after an explicit
            // disposal.
            GC.SuppressFinalize(this);
        }
        protected virtual void Dispose(bool disposing)
        {
            // Repeated calls return here, so the handle is disposed at most once.
            if (disposed)
            {
                return;
            }
            // The finalizer passes false, so it leaves the handle to its own finalization.
            if (disposing)
            {
                handle.Dispose();
            }
            disposed = true;
        }
    }
}
