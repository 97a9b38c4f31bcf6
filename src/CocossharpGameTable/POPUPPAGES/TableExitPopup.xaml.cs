/*
 * A confirmation popup for leaving the game table, which chooses its message from IsInGame each
 * time it appears. The exit handler sends PopupCommand with a single "EXITTABLE" string, then
 * raises PopupClose, then pops the top popup. The cancel and close handlers skip the command and
 * only close. Callers set IsInGame before showing the popup, and IsPageOpen is cleared when it
 * disappears.
 */
using RalriBex.Models;
using RalriBex.UtilityClasses;
using RalriBex.Views.ActionButton;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using TouchEffect.EventArgs;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalriBex.Views.CocossharpGameTable.POPUPPAGES
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class TableExitPopup : PopupPage, IDisposable
	{
		/// <summary>
		/// Every dismiss handler raises this, and the exit handler raises it after PopupCommand.
		/// </summary>
		public event PopupCloseDelegate PopupClose;
		public event PopupCommandDelegate PopupCommand;
		/// <summary>
		/// Callers set this; it is only cleared here, in OnDisappearing.
		/// </summary>
		public bool IsPageOpen;
		public bool IsInGame;

		public TableExitPopup()
		{
			InitializeComponent();
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();
			// The text is picked again on every appearance, so a change to IsInGame before
			// reopening takes effect.
			if (!this.IsInGame)
			{
				this.TableExitMessage.Text = "Are you sure want to leave the table.";
			}
			else
			{
				this.TableExitMessage.Text = "You are in the middle of a hand.\n Are you sure want to leave the table.";
			}
		}

		private void OnBtnExit(VisualElement sender, TouchCompletedEventArgs args)
		{
			try
			{
				PopupCommand?.Invoke(new string[] { "EXITTABLE" });
				PopupClose?.Invoke();
				// The pop only runs when the stack is not empty; it is not awaited, so the handler
				// returns before the popup is gone.
				if (PopupNavigation.Instance.PopupStack.Count > 0)
				{
					PopupNavigation.Instance.PopAsync();
				}
			}
			catch (Exception ex)
			{
				ModCommon.TraceLog("Error TableExitPopup OnBtnExit " + ex.Message.ToString() + ex.StackTrace);
			}
		}

		private void OnBtnCancel(VisualElement sender, TouchCompletedEventArgs args)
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
				ModCommon.TraceLog("Error TableExitPopup OnBtnCancel " + ex.Message.ToString() + ex.StackTrace);
			}
		}

		private void OnBtnClosePopup(object sender, EventArgs args)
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
				ModCommon.TraceLog("Error TableExitPopup OnBtnClosePopup " + ex.Message.ToString() + ex.StackTrace);
			}
		}
		protected override void OnDisappearing()
		{
			base.OnDisappearing();
			IsPageOpen = false;
		}

		protected override bool OnBackButtonPressed()
		{
			return false;
		}
		#region Implement IDisposable
		private System.Runtime.InteropServices.SafeHandle handle = new Microsoft.Win32.SafeHandles.SafeFileHandle(IntPtr.Zero, false);
		private bool disposed = false;

		~TableExitPopup()
		{
			Dispose();
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			// The flag turns any later call into a no-op.
			if (disposed)
				return;

			if (disposing)
			{
				this.handle.Dispose();
			}
			disposed = true;
		}
		#endregion
	}
}
