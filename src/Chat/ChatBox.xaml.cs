/*
 * A popup chat page with two lists: player chat and a game message log, switched by tab buttons.
 * ReceiveChat adds a Message to the player list and raises ChatMsgUpdate with an AdminMessage
 * copy, so each chat line also appears in the log. AddMessagesToChat colours game text and raises
 * the same event. The page subscribes its own handler, which appends to the log and trims the
 * oldest entry past a cap set only on Android. Outgoing text leaves through the ChatCommand event
 * as a SENDCHAT command, and all list state sits in one view model used as the binding context.
 */
using System;
using System.Collections.Generic;

using Xamarin.Forms;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.Concurrent;
using RalriBex.UtilityClasses;
using RalriBex.Models;
using RalriBex.ViewModels.Chat;

namespace RalriBex.Views.Chat
{
	[Xamarin.Forms.Xaml.XamlCompilationAttribute(Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
	public partial class ChatBox : Rg.Plugins.Popup.Pages.PopupPage, IDisposable
	{
		/// <summary>
		/// Set false on disappearing; nothing in this class sets it true.
		/// </summary>
		public bool IsPageOpen = false;
		double MaxScreenHeight;
		/// <summary>
		/// Stays 0 off Android, which turns off trimming in the update handler.
		/// </summary>
		int MaxMsgCount;
		MainChatViewModel vm = new MainChatViewModel();
		public event ChatCommandDelegate ChatCommand;
		public event ChatAddDelegate ChatMsgUpdate;
		private string outgoingText=string.Empty;
		System.Runtime.InteropServices.SafeHandle handle = new Microsoft.Win32.SafeHandles.SafeFileHandle(IntPtr.Zero, false);
		public ChatBox()
		{
			// Settings are copied before the binding context is set and InitializeComponent runs,
			// so the bindings read them on first layout.
			vm.ChatFontSize = SettingsImplementationChanges.ChatFontSize;
			vm.PlayerChatColor = SettingsImplementationChanges.PColor;
			this.BindingContext = vm;
			ChatMsgUpdate += ChatBox_ChatMsgUpdate;
			this.InitializeComponent();
			// Only on Android: scroll to the newest item after every change, and compute the
			// message cap.
			if (Device.RuntimePlatform == "Android")
			{
				vm.Messages.CollectionChanged += (sender, e) =>
				{
					// CollectionChanged can fire off the UI thread, so the scroll is marshalled to
					// the main thread.
					Device.BeginInvokeOnMainThread(() =>
					{
						try
						{
							var lastMessage = vm.Messages.LastOrDefault();
							MessagesListView.ScrollTo(lastMessage, ScrollToPosition.MakeVisible, false);
						}
						catch (Exception ex)
						{
							ModCommon.TraceLog("Error Messages CollectionChanged " + ex.Message.ToString() + ex.StackTrace);
						}
					});
				};
				vm.AdminMessages.CollectionChanged += (s, e) =>
				{
					Device.BeginInvokeOnMainThread(() =>
					{
						try
						{
							var lastMessage = vm.AdminMessages.LastOrDefault();
							AdminChatListView.ScrollTo(lastMessage, ScrollToPosition.MakeVisible, false);
						}
						catch (Exception ex)
						{
							ModCommon.TraceLog("Error ChatBox CollectionChanged " + ex.Message.ToString() + ex.StackTrace);
						}
					});
				};
				MaxScreenHeight = App.DisplayScreenHeight / App.DSF;
				// The cast applies to MaxScreenHeight before the integer division; e.g. a height
				// of 640 gives 640 / 20 = 32, then * 2 = 64.
				MaxMsgCount = (int)MaxScreenHeight / 20 * 2;
			}
		}




        /// <summary>
        /// Work is synchronous, so a completed Task is returned. Only one item is removed per add,
        /// so once the cap is reached the log stays at it.
        /// </summary>
        private Task ChatBox_ChatMsgUpdate(AdminMessage aMessage)
        {
            try
            {
				vm.AdminMessages.Add(aMessage);
				try
				{
					// With a cap of 64, the 65th add removes index 0.
					if (MaxMsgCount > 0 && vm.AdminMessages.Count > MaxMsgCount)
					{
						vm.AdminMessages.Remove(vm.AdminMessages.ElementAt(0));
					}
				}
				catch (Exception ex)
				{
					ModCommon.TraceLog("Error ChatBox ChatBox_ChatMsgUpdate[INNER] " + ex.Message.ToString() + ex.StackTrace);
				}
			}
			catch(Exception exc)
            {
				ModCommon.TraceLog("Error ChatBox ChatBox_ChatMsgUpdate " + exc.Message.ToString() + exc.StackTrace);
			}
            return Task.CompletedTask;
        }
		protected override void OnAppearing()
		{
            base.OnAppearing();
            Device.BeginInvokeOnMainThread(() =>
            {
                try
				{
					// Reopening the popup switches back to the player tab.
					if (ImgDealerChatTabBG.Opacity == 1)
					{
						ImgPlayerChatTabBG.Opacity = 1;
						ImgDealerChatTabBG.Opacity = 0;
						MessagesListView.IsVisible = true;
						AdminChatListView.IsVisible = false;
					}
					if (vm.Messages.Count > 0)
					{
						var lastMessage = vm.Messages[vm.Messages.Count - 1];
						MessagesListView.ScrollTo(lastMessage, ScrollToPosition.MakeVisible, false);
					}
					if (vm.AdminMessages.Count > 0)
					{
						var lastAMessage = vm.AdminMessages[vm.AdminMessages.Count - 1];
						AdminChatListView.ScrollTo(lastAMessage, ScrollToPosition.MakeVisible, false);
					}
                }
                catch (Exception ex)
                {
					ModCommon.TraceLog("Error Chatbox OnAppearing " + ex.Message.ToString() + ex.StackTrace);
				}
            });
		}
		public void OnMessageSend(object sender, EventArgs args)
		{
			try
			{
				// Text that is empty or only whitespace is not sent, but the box is still cleared
				// below.
				if (!string.IsNullOrEmpty(vm.OutGoingText.ToString().Trim()))
				{
					if (vm.OutGoingText.Contains('\n'))
					{
						// Newlines become the literal "//n" before trimming, so "hi\n" is sent as
						// "hi//n" rather than trimmed to "hi".
						vm.OutGoingText = vm.OutGoingText.Replace("\n", "//n");
					}
					ChatCommand?.Invoke(new string[] { "SENDCHAT", vm.OutGoingText.ToString().Trim() });
				}
				vm.OutGoingText = string.Empty;
			}
			catch (Exception ex)
			{
				ModCommon.TraceLog("Error OnMessageSend " + ex.Message.ToString() + ex.StackTrace);
			}
		}
		/// <summary>
		/// Expects [0] sender, [1] text and [2] avatar. With fewer elements the Message
		/// construction throws before Add, so nothing is shown.
		/// </summary>
		public void ReceiveChat(string[] cmdArray)
		{
			try
			{
				bool isIncoming = false;
				string time = "";
				// A line from the current user shows only the time; others show the time plus the
				// sender, e.g. "14:05   name".
				if (App.objMainUserViewModel.UserEmail == cmdArray[0].ToString().Trim())
				{
					isIncoming = false;
					time = string.Format("{0:HH:mm}", DateTime.Now);
				}
				else
				{
					isIncoming = true;
					time = string.Format("{0:HH:mm}   {1}", DateTime.Now, cmdArray[0].Trim());
				}
				var msg = new Message
				{
					Text = cmdArray[1].ToString(),
					IsIncoming = isIncoming,
					TimeNPlayerName = time,
					PlayerAvatar = cmdArray[2],
					ChatFontSize = SettingsImplementationChanges.ChatFontSize,
					PlayerChatColor = SettingsImplementationChanges.PColor
				};
				vm.Messages.Add(msg);
				// Copy for the log, marked as a non-admin line in the player colour.
				var amsg = new AdminMessage
				{
					TimeNPlayerName = cmdArray[0].Trim(),
					Text=cmdArray[0].Trim()+" : "+cmdArray[1].ToString(),
					IsAdminMessage = false,
					MessageColor = SettingsImplementationChanges.PColor,
					AdminMessageFontSize = SettingsImplementationChanges.ChatFontSize
				};
				ChatMsgUpdate?.Invoke(amsg);
			}
			catch(Exception ex)
			{
                ModCommon.TraceLog("Error ChatBox-ReceiveChat " + ex.Message.ToString());
            }

		}
		public void AddMessagesToChat(string message)
		{
			try
			{
				AdminMessage msg = new AdminMessage();
				// && binds tighter than ||, so any text with "shows" gets the dealer colour, but
				// "Dealing" does so only without a '*'. The checks are substring matches.
				if (message.Contains("Dealing") && (!message.Contains('*')) || message.Contains("shows"))
				{
					msg.MessageColor = SettingsImplementationChanges.DColor;
				}
				else if (message.Contains("win") || message.Contains("won"))
				{
					msg.MessageColor = SettingsImplementationChanges.WColor;
				}
				else
				{
					msg.MessageColor = SettingsImplementationChanges.PColor;
				}
				msg.AdminMessageFontSize = SettingsImplementationChanges.ChatFontSize;
				msg.AdminText = message;
				msg.Text = message;
				msg.IsAdminMessage = true;
				ChatMsgUpdate?.Invoke(msg);
			}
			catch (Exception ex)
			{
                ModCommon.TraceLog("Error ChatBox-AddMessagesToChat " + ex.Message.ToString());
            }
		}
		void RemoveExtraMessages()
		{
			try
			{
				// RowHeight is an int, so this is integer division. A RowHeight of zero throws and
				// is logged, and a negative one gives a count below 1, so nothing is removed.
				int count = (int)(App.DisplayScreenHeight / App.DSF) / this.AdminChatListView.RowHeight * 2;
				if (count > 0 && vm.AdminMessages.Count > count)
				{
					vm.AdminMessages.Remove(vm.AdminMessages.ElementAt(0));
				}
			}
			catch (Exception ex)
			{
                ModCommon.TraceLog("Error ChatBox-RemoveExtraMessages " + ex.Message.ToString());
            }
		}
		void OnBtnClosePopup(object sender, EventArgs args)
		{
			// Pops only when a popup is on the stack; the returned task is not awaited.
			if (Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Count > 0)
				Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync(true);
		}
        private void PlayerChat_Clicked(object sender, EventArgs e)
        {
			try
			{
				// The active tab is shown by the opacity of its background image plus which list
				// is visible.
				ImgPlayerChatTabBG.Opacity = 1;
				ImgDealerChatTabBG.Opacity = 0;
				MessagesListView.IsVisible = true;
				AdminChatListView.IsVisible = false;
			}
            catch (Exception)
            {
            }
        }

        private void AdminChat_Clicked(object sender, EventArgs e)
        {
			try
			{
				ImgDealerChatTabBG.Opacity = 1;
				ImgPlayerChatTabBG.Opacity = 0;
				MessagesListView.IsVisible = false;
				AdminChatListView.IsVisible = true;
			}
			catch (Exception)
			{
			}
		}

        private void TxtMessage_TextChanged(object sender, TextChangedEventArgs e)
        {
			try
			{
				if (e.NewTextValue != null)
				{
					// Cuts the bound text to its first 65 characters. Setting it raises
					// TextChanged again with 65 characters, which ends the loop. It assumes the
					// bound property already holds the new text.
					if (e.NewTextValue.Length > 65)
					{
						vm.OutGoingText = vm.OutGoingText.Remove(65);
					}
				}
			}
			catch (Exception exc)
			{
                ModCommon.TraceLog("Error ChatBox-TxtMessage_TextChanged " + exc.Message.ToString());
            }
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning false leaves the back press unhandled, so default back behaviour applies.
            return false;
		}
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
			IsPageOpen = false;
        }
        #region Dispose
        bool disposed = false;
        ~ChatBox() { Dispose(); }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Only records the disposed flag; repeat calls return early.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposed) return;
            disposed = true;
        }
        #endregion
    }
}
