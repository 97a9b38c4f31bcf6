/*
 * Backs a chat-settings popup page: a runtime loader inflates the XAML markup and binds each named
 * element to a private field, and four handlers copy a picked value onto vm. The dealer, player
 * and winning-text handlers then hide the slide that offered the choice, while the font handler
 * leaves every view as it is. Each handler catches any exception and writes it to the trace log,
 * so a failed pick never escapes the handler.
 */
using Xamarin.Forms;
namespace RalriBex.Views.Profile {
	
	
	public partial class ChatSettingPopup : Rg.Plugins.Popup.Pages.PopupPage {
		
		/// <summary>
		/// Must run before any handler fires, because the ColorPickerSlide fields stay null until
		/// the lookups below fill them; a handler run earlier would throw on the hide and only log
		/// it.
		/// </summary>
		private void __InitComponentRuntime() {
			// Parses the page's XAML first, so the named elements exist for the FindByName lookups
			// that follow.
			Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(ChatSettingPopup));
			lblchatheader = this.FindByName<Xamarin.Forms.Label>("lblchatheader");
			ImgClosePopup = this.FindByName<Xamarin.Forms.Image>("ImgClosePopup");
			lblDealerchat = this.FindByName<Xamarin.Forms.Label>("lblDealerchat");
			DealerChatPicker = this.FindByName<RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView>("DealerChatPicker");
			lblPlayerchat = this.FindByName<Xamarin.Forms.Label>("lblPlayerchat");
			PlayerChatPicker = this.FindByName<RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView>("PlayerChatPicker");
			lblWinText = this.FindByName<Xamarin.Forms.Label>("lblWinText");
			WinningTextPicker = this.FindByName<RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView>("WinningTextPicker");
			lblfontsize = this.FindByName<Xamarin.Forms.Label>("lblfontsize");
			FontSizePicker = this.FindByName<RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView>("FontSizePicker");
			Uncheck = this.FindByName<Xamarin.Forms.Image>("Uncheck");
			Check = this.FindByName<Xamarin.Forms.Image>("Check");
			lblDisableEmo = this.FindByName<Xamarin.Forms.Label>("lblDisableEmo");
			ColorPickerSlide1 = this.FindByName<RalriBex.Views.Menu.DealerColorPicker>("ColorPickerSlide1");
			ColorPickerSlide2 = this.FindByName<RalriBex.Views.Menu.PlayerColorPicker>("ColorPickerSlide2");
			ColorPickerSlide3 = this.FindByName<RalriBex.Views.Menu.WinningTextColorPicker>("ColorPickerSlide3");
			FontSizeSLide = this.FindByName<RalriBex.Views.Menu.FontSizeSlide>("FontSizeSLide");
			ImgFooterBG = this.FindByName<Xamarin.Forms.Image>("ImgFooterBG");
			LblBack = this.FindByName<RalriBex.Views.ActionButton.SubmitImage>("LblBack");
			lblSaveButton = this.FindByName<RalriBex.Views.ActionButton.SubmitImage>("lblSaveButton");
		}
		
		private Xamarin.Forms.Label lblchatheader;
		private Xamarin.Forms.Image ImgClosePopup;
		private Xamarin.Forms.Label lblDealerchat;
		private RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView DealerChatPicker;
		private Xamarin.Forms.Label lblPlayerchat;
		private RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView PlayerChatPicker;
		private Xamarin.Forms.Label lblWinText;
		private RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView WinningTextPicker;
		private Xamarin.Forms.Label lblfontsize;
		private RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView FontSizePicker;
		private Xamarin.Forms.Image Uncheck;
		private Xamarin.Forms.Image Check;
		private Xamarin.Forms.Label lblDisableEmo;
		private RalriBex.Views.Menu.DealerColorPicker ColorPickerSlide1;
		private RalriBex.Views.Menu.PlayerColorPicker ColorPickerSlide2;
		private RalriBex.Views.Menu.WinningTextColorPicker ColorPickerSlide3;
		private RalriBex.Views.Menu.FontSizeSlide FontSizeSLide;
		private Xamarin.Forms.Image ImgFooterBG;
		private RalriBex.Views.ActionButton.SubmitImage LblBack;
		private RalriBex.Views.ActionButton.SubmitImage lblSaveButton;
		
		/// <summary>
		/// objCommandParameter is dynamic, so the assignment to vm is bound at runtime; a value
		/// that cannot convert to the property's type throws there, is caught and logged, and the
		/// slide stays visible.
		/// </summary>
		private async void OnDealerColorPicked(dynamic objCommandParameter) {
			try {
				vm.SelectedDealerColor = objCommandParameter;
				// Runs only after the assignment succeeds, so the slide closes only once the
				// colour is stored.
				ColorPickerSlide1.IsVisible = false;
			} catch (global::System.Exception ex) {
				// The tag names the slide, so a trace line shows which picker failed.
				RalriBex.UtilityClasses.ModCommon.TraceLog("Error ChatSettingPopup-LoadColorSlide1 " + ex.Message.ToString());
			}
		}
		
		/// <summary>
		/// Same flow as the dealer handler: store on vm, then hide the second slide.
		/// </summary>
		private async void OnPlayerColorPicked(dynamic objCommandParameter) {
			try {
				vm.SelectedPlayerColor = objCommandParameter;
				ColorPickerSlide2.IsVisible = false;
			} catch (global::System.Exception ex) {
				RalriBex.UtilityClasses.ModCommon.TraceLog("Error ChatSettingPopup-LoadColorSlide2 " + ex.Message.ToString());
			}
		}
		
		/// <summary>
		/// Same flow again, storing the winning-text colour and hiding the third slide.
		/// </summary>
		private async void OnWinningTextColorPicked(dynamic objCommandParameter) {
			try {
				vm.SelectedWinningTextColor = objCommandParameter;
				ColorPickerSlide3.IsVisible = false;
			} catch (global::System.Exception ex) {
				RalriBex.UtilityClasses.ModCommon.TraceLog("Error ChatSettingPopup-LoadColorSlide3 " + ex.Message.ToString());
			}
		}
		
		/// <summary>
		/// Unlike the other three handlers, this one hides no view, so whatever offered the choice
		/// stays visible after a pick.
		/// </summary>
		private async void OnFontColorPicked(dynamic objCommandParameter) {
			try {
				vm.SelectedFontColor = objCommandParameter;
			} catch (global::System.Exception ex) {
				RalriBex.UtilityClasses.ModCommon.TraceLog("Error ChatSettingPopup-LoadColorSlide4 " + ex.Message.ToString());
			}
		}
	}
}
