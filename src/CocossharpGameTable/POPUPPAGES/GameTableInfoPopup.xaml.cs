/*
 * Shows a table's figures by using the given lobby row as the binding context, which is set before
 * InitializeComponent so the bindings see it from the start. The close icon and the confirm button
 * both go to ClosePopup, which pops the top popup only when the popup stack is not empty and logs
 * any exception. Dispose releases the held handle once, guarded by the disposed flag.
 */
using System;
using RalriBex.UtilityClasses;
using RalriBex.Views.ActionButton;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace RalriBex.Views.CocossharpGameTable.POPUPPAGES
{
    /// <summary>The open table's figures; the binding context is the table's lobby row.</summary>
    public partial class GameTableInfoPopup
    {
        private Label lblTable, lblTableName, lblMinLimit, lblMaxLimit, lblRake, lblRakeCap, lblLimit, lblGameType;
        private Image ImgClosePopup, ImgFooterBG;
        private SubmitImage ImgConfirm;
        private bool disposed;
        /// <summary>
        /// Created with IntPtr.Zero and ownsHandle false, so disposing it releases no
        /// operating-system handle.
        /// </summary>
        private System.Runtime.InteropServices.SafeHandle handle = new Microsoft.Win32.SafeHandles.SafeFileHandle(IntPtr.Zero, false);

        public GameTableInfoPopup(object tableRow)
        {
            BindingContext = tableRow;
            InitializeComponent();
        }

        private void OnBtnClosePopup(object sender, EventArgs args)
        {
            ClosePopup();
        }

        private void OnBtnOkPopup(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            ClosePopup();
        }

        private void ClosePopup()
        {
            try
            {
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                    PopupNavigation.Instance.PopAsync();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTableInfoPopup-ClosePopup " + ex.Message);
            }
        }

        public void Dispose()
        {
            if (disposed)
                return;
            handle.Dispose();
            disposed = true;
        }
    }
}
