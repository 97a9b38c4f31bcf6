/*
 * Loads the feedback list from the profile view model into a list view and opens a detail popup
 * for a tapped entry. The constructor sets the binding context and builds the XAML, then starts
 * the load without awaiting it. Taps pass through a flag that blocks a second push while one is in
 * progress.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using RalriBex.ViewModels.Profile;
using Plugin.Settings;
using Xamarin.Forms.Internals;
using RalriBex.UtilityClasses;
using RalriBex.Models;

namespace RalriBex.Views.Profile
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class FeedbackRecordList : Rg.Plugins.Popup.Pages.PopupPage
	{
		private FeedBackData _FeedBackData;
		/// <summary>
		/// Stays true while the detail popup push is awaited.
		/// </summary>
		private bool IsClicked = false;

		ProfilePageViewModel vm = new ProfilePageViewModel();
		public FeedbackRecordList()
		{
			this.BindingContext = vm;
			InitializeComponent();
			// The list fills when the load finishes, and errors are only logged.
			GetFeedBackList();
		}

		public async void GetFeedBackList()
		{
			try
			{
				_FeedBackData = await vm.BindFeedBackList();
				if (_FeedBackData != null)
				{
					FeedBackListView.ItemsSource = _FeedBackData.ObjFeedBackList;
				}
			}
			catch (Exception ex)
			{
				ModCommon.TraceLog("Error FeedbackRecordList-GetFeedBackList " + ex.Message.ToString());
			}
		}

		void OnItemTapFeedBack(object sender, ItemTappedEventArgs g)
		{
			try
			{

				if (g.Item == null)
					return;

				OnFeedbackTap(g.Item);
			}
			catch (Exception ex)
			{
			}
		}

		public async void OnFeedbackTap(object TempObj)
		{
			try
			{
				if (!IsClicked)
				{
					IsClicked = true;
					// The dynamic cast lets the detail page's constructor be chosen at runtime
					// from the item's actual type.
					await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new DetailedFeedbackMessage((dynamic)TempObj));
					IsClicked = false;
				}
			}
			catch (Exception ex)
			{
			}
		}

		//Popup Close button event
		void OnBtnClosePopup(object sender, EventArgs args)
		{
			try
			{
				if (Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Count > 0)
				{
					// The pop is not awaited.
					Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync(true);
				}
			}
			catch (Exception ex)
			{
			}
		}

		protected override bool OnBackButtonPressed() { return false; }
	}
}
