#pragma warning disable 1591
using System;
using Xamarin.Forms;

namespace RalriBex.Views.Profile {
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class SettingPopup : global::Rg.Plugins.Popup.Pages.PopupPage {
        
        /// <summary>
        /// Field initializers run before the constructor, so each cached settings page below is
        /// built once with this popup and reused on every tap. Changepassword and BindMailBox are
        /// instead made per tap.
        /// </summary>
        private RalriBex.ViewModels.Profile.ProfilePageViewModel vm = new RalriBex.ViewModels.Profile.ProfilePageViewModel();
        private GeneralSettingPopupPage ObjGeneralSettingPopupPage = new GeneralSettingPopupPage();
        private SoundSettingPopupPage ObjSoundSettingPopupPage = new SoundSettingPopupPage();
        private ThemeSettingPopupPage ObjThemeSettingPopupPage = new ThemeSettingPopupPage();
        private GameSettingPopupPage ObjGameSettingPopupPage = new GameSettingPopupPage();
        private LanguagePageIOS ObjLanguagePopup = new LanguagePageIOS("Settings");
        private SwitchAccountPopup ObjSwitchAccountPopup = new SwitchAccountPopup("SETTINGS");
        private ChatSettingPopup ObjChatSettingPopup = new ChatSettingPopup();
        private Changepassword ObjChangepassword;
        private BindMailBox ObjBindMailBox;       
        
        public SettingPopup() {
            // Set before InitializeComponent so the XAML bindings resolve against the view model
            // from the start.
            this.BindingContext = vm;
            this.InitializeComponent();
            // Must follow InitializeComponent, which fills SettingsMenu. Being async void, it lets
            // the constructor return before the list is filled.
            BindDataToSettingsListView();
        }
        
        private void OnBtnClosePopup(object sender, global::System.EventArgs args)
        {
            try
            {
                if (Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();
                }
            }
            catch (Exception)
            {
            }
        }

        public async void BindDataToSettingsListView()
        {
            try
            {
                await vm.ShowSettingList();
                // The list stays empty until ShowSettingList finishes; a failure there is only
                // logged and leaves it empty.
                this.SettingsMenu.ItemsSource = vm.SettingsMenuList;
            }
            catch (Exception ex)
            {
                UtilityClasses.ModCommon.TraceLog("Error Settings-BindDataToSettingsListView " + ex.Message.ToString());
            }
        }

        private void Handle_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                if (e.Item == null) return;
                OnSetttingTap(e.Item);
            }
            catch (Exception ex)
            {
                UtilityClasses.ModCommon.TraceLog("Error Settings-Handle_ItemTapped " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// SMenuName is resolved at run time, and an item without it throws, which is caught and
        /// logged. A name with no branch, or a page whose IsPageOpen is still set, makes the tap do
        /// nothing.
        /// </summary>
        public async void OnSetttingTap(dynamic ObjSettings)
        {
            try
            {
                if (ObjSettings.SMenuName == "General" && !ObjGeneralSettingPopupPage.IsPageOpen)
                {
                    // The flag is set before the push so a repeat tap during the push does not
                    // push the same instance twice. The entry reopens only once the page clears
                    // the flag again.
                    ObjGeneralSettingPopupPage.IsPageOpen = true;
                    await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(ObjGeneralSettingPopupPage);
                }
                else if (ObjSettings.SMenuName == "Sound" && !ObjSoundSettingPopupPage.IsPageOpen)
                {
                    ObjSoundSettingPopupPage.IsPageOpen = true;
                    await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(ObjSoundSettingPopupPage);
                }
                else if (ObjSettings.SMenuName == "Theme" && !ObjThemeSettingPopupPage.IsPageOpen)
                {
                    ObjThemeSettingPopupPage.IsPageOpen = true;
                    await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(ObjThemeSettingPopupPage);
                }
                else if (ObjSettings.SMenuName == "Password")
                {
                    try
                    {
                        // A fresh page per tap; a tap while the previous one is still open is
                        // ignored.
                        if (ObjChangepassword != null && ObjChangepassword.IsPageOpen)
                            return;
                        else
                        {
                            ObjChangepassword = new Changepassword();
                            ObjChangepassword.IsPageOpen = true;
                            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(ObjChangepassword);
                        }
                    }
                    catch (Exception ex)
                    {
                        UtilityClasses.ModCommon.TraceLog("Error Settings-OnSetttingTap[OPEN CHANNGE PASSWORD] " + ex.Message.ToString());
                    }
                }
                else if (ObjSettings.SMenuName == "Game" && !ObjGameSettingPopupPage.IsPageOpen)
                {
                    ObjGameSettingPopupPage.IsPageOpen = true;
                    await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(ObjGameSettingPopupPage);
                }
                else if (ObjSettings.SMenuName == "Language" && !ObjLanguagePopup.IsPageOpen)
                {
                    // Removing this popup runs OnDisappearing, which clears its content, so this
                    // instance is spent after a language tap.
                    ObjLanguagePopup.IsPageOpen = true;
                    // The language page is a page, not a popup: this popup closes so the page is not under it.
                    await Rg.Plugins.Popup.Services.PopupNavigation.Instance.RemovePageAsync(this);
                    await Application.Current.MainPage.Navigation.PushModalAsync(ObjLanguagePopup);
                }
                else if (ObjSettings.SMenuName == "SwitchAccount" && !ObjSwitchAccountPopup.IsPageOpen)
                {
                    ObjSwitchAccountPopup.IsPageOpen = true;
                    await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(ObjSwitchAccountPopup);
                }
                else if (ObjSettings.SMenuName == "Chat" && !ObjChatSettingPopup.IsPageOpen)
                {
                    ObjChatSettingPopup.IsPageOpen = true;
                    await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(ObjChatSettingPopup);
                }
                else if (ObjSettings.SMenuName == "BINDEMAIL")
                {
                    try
                    {
                        if (ObjBindMailBox != null && ObjBindMailBox.IsPageOpen)
                            return;
                        else
                        {
                            ObjBindMailBox = new BindMailBox();
                            ObjBindMailBox.IsPageOpen = true;
                            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(ObjBindMailBox);
                        }
                    }
                    catch (Exception ex)
                    {
                        UtilityClasses.ModCommon.TraceLog("Error Settings-OnSetttingTap[OPEN BINDEMAIL POPUP] " + ex.Message.ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                UtilityClasses.ModCommon.TraceLog("Error Settings-OnSetttingTap " + ex.Message.ToString());
            }
        }

        protected override bool OnBackButtonPressed()
        {
            // Leaves the back press unhandled, so the popup library closes this popup.
            return false;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // With its content cleared, a closed SettingPopup cannot be shown again; a new
            // instance is needed each time.
            this.Content = null;
        }
    }
}
#pragma warning restore 1591
