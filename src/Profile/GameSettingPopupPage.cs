/*
 * Popup page that resets its public IsPageOpen flag whenever the page disappears.
 */
#pragma warning disable 1591

namespace RalriBex.Views.Profile {
	public partial class GameSettingPopupPage : global::Rg.Plugins.Popup.Pages.PopupPage {
		public bool IsPageOpen = false;

		protected override void OnDisappearing()
		{
			base.OnDisappearing();
			IsPageOpen = false;
		}
	
	
		protected override bool OnBackButtonPressed()
		{
			// Returning false reports the back press as not handled by this page.
			return false;
		}
	}
}
