/*
 * Lets the user edit chat colours, chat font size and an emoticon toggle. Each time it appears, it
 * copies the stored values from SettingsImplementationChanges into a ProfilePageViewModel, which
 * is also the binding context. It then hides every slide-out picker and sets the Check/Uncheck
 * images to match the stored toggle. The picker handlers show one slide at a time, and the chosen
 * values go into the view model. Nothing is written back to SettingsImplementationChanges until
 * SaveChatSetting runs, either from the save touch handler or from ResetSetting, so cancelling or
 * closing leaves the stored settings untouched.
 */
using RalriBex.UtilityClasses;
using RalriBex.ViewModels.Profile;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using System.Diagnostics;
using System.Timers;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using RalriBex.Views.Menu;
using RalriBex.Views.Profile;

namespace RalriBex.Views.Profile
{
    /// <summary>
    /// XAML code behind for Chat setting
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChatSettingPopup : PopupPage
    {
        #region Local Variable(s)
        //To check if Popup page is open or not
        public Boolean IsPageOpen = false;
        /// <summary>
        /// Created by the field initializer, so it already exists when the constructor assigns it
        /// as the binding context.
        /// </summary>
        ProfilePageViewModel vm = new ProfilePageViewModel();
        #endregion

        #region Constructor
        public ChatSettingPopup()
        {            
            // Assigned before InitializeComponent so that the XAML bindings resolve against vm as
            // soon as they are built.
            BindingContext = vm;//this is very important to set the viewModel as BindingContext for bindable binding to reflect
            InitializeComponent();
        }
        #endregion

        #region Overridden Method

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The view model is reloaded from the stored settings on every appearance, so edits
            // that were not saved before the popup closed do not carry over.
            vm.SelectedDealerColor = SettingsImplementationChanges.DColor;
            vm.SelectedPlayerColor = SettingsImplementationChanges.PColor;
            vm.SelectedWinningTextColor = SettingsImplementationChanges.WColor;
            vm.SelectedFontColor = SettingsImplementationChanges.FColor;
            vm.ChatFontSize = SettingsImplementationChanges.ChatFontSize;
            vm.ChatFontSizeText = SettingsImplementationChanges.ChatFontSizeText; // To set the default checkbox state assign your saved value to the property ChatFontSizeText like given in this line.
            vm.DisableEmo = SettingsImplementationChanges.DisableEmoticons; // To set the default checkbox state assign your saved value to the property DisableEmo like given in this line.
            // To hide the sliding / dialog box properties.
            ColorPickerSlide1.IsVisible = false;
            ColorPickerSlide2.IsVisible = false;
            ColorPickerSlide3.IsVisible = false;
            FontSizeSLide.IsVisible = false;
            try
            {
                // For Check box selection
                if (vm.DisableEmo == true)//this is your property which holds boolean value.assign this variable to your stored value.
                {
                    // Check and Uncheck are overlaid, and opacity rather than visibility decides
                    // which one shows. OnDisableEmo later reads Check.Opacity as the current
                    // toggle state, so these opacities must stay in step with vm.DisableEmo.
                    Check.Opacity = 1;
                    Uncheck.Opacity = 0;
                }
                else
                {
                    Check.Opacity = 0;
                    Uncheck.Opacity = 1;
                }
                // The font slide is given the size label ("Small", "Medium" or "Large") rather
                // than the point size.
                FontSizeSLide.FontSizeViewLoad(vm.ChatFontSizeText);
            }
            catch (Exception e)
            {
                // The exception is logged and swallowed, so the popup still shows with whatever
                // state was set before the failure.
                ModCommon.TraceLog("Error ChatSettingPopup-OnAppearing " + e.Message.ToString());
            }
        }
        #endregion

        #region Control Events
        /// <summary>
        /// Acts as a toggle: a second tap hides the dealer slide. Opening it hides the other three
        /// slides, so at most one slide is visible at a time.
        /// </summary>
        private void OnDealerChatPicker(object sender, EventArgs args)
        {
            try
            {
                //to make dealer chat picker as visible
                if (ColorPickerSlide1.IsVisible)
                {
                    ColorPickerSlide1.IsVisible = false;
                }
                else
                {
                    ColorPickerSlide1.IsVisible = true;
                    // Unsubscribing before subscribing keeps exactly one subscription, so opening
                    // the slide repeatedly does not run OnDealerColorPicked several times for one
                    // pick.
                    ColorPickerSlide1.DealerColorCommand -= OnDealerColorPicked;
                    ColorPickerSlide1.DealerColorCommand += OnDealerColorPicked;                    
                    // to hide other views other then dealer chat picker.
                    ColorPickerSlide2.IsVisible = false;
                    ColorPickerSlide3.IsVisible = false;
                    FontSizeSLide.IsVisible = false;
                }
            }
            catch (Exception e)
            {
                ModCommon.TraceLog("Error ChatSettingPopup-OnDealerChatPicker " + e.Message.ToString());
            }
        }

        /// <summary>
        /// Same toggle pattern as the dealer picker, applied to the player colour slide.
        /// </summary>
        private void OnPlayerChatPicker(object sender, EventArgs args)
        {
            try
            {
                //to make player chat picker as visible
                if (ColorPickerSlide2.IsVisible)
                {
                    ColorPickerSlide2.IsVisible = false;
                }
                else
                {
                    ColorPickerSlide2.IsVisible = true;
                    // Removing the handler before adding it prevents duplicate OnPlayerColorPicked
                    // calls after the slide has been reopened.
                    ColorPickerSlide2.PlayerColorCommand -= OnPlayerColorPicked;
                    ColorPickerSlide2.PlayerColorCommand += OnPlayerColorPicked;
                    // to hide other views other then player chat picker.
                    ColorPickerSlide1.IsVisible = false;                    
                    ColorPickerSlide3.IsVisible = false;
                    FontSizeSLide.IsVisible = false;
                }
            }
            catch (Exception e)
            {
                ModCommon.TraceLog("Error ChatSettingPopup-OnPlayerChatPicker " + e.Message.ToString());
            }
        }

        /// <summary>
        /// Same toggle pattern, applied to the winning text colour slide.
        /// </summary>
        private void OnWinningTextPicker(object sender, EventArgs args)
        {
            try
            {
                //to make winning color picker as visible
                if (ColorPickerSlide3.IsVisible)
                {
                    ColorPickerSlide3.IsVisible = false;
                }
                else
                {
                    ColorPickerSlide3.IsVisible = true;
                    // Removing the handler before adding it keeps a single
                    // OnWinningTextColorPicked subscription no matter how often the slide opens.
                    ColorPickerSlide3.WinningColorCommand -= OnWinningTextColorPicked;
                    ColorPickerSlide3.WinningColorCommand += OnWinningTextColorPicked;
                    // to hide other views other then winning text picker.
                    ColorPickerSlide1.IsVisible = false;
                    ColorPickerSlide2.IsVisible = false;
                    FontSizeSLide.IsVisible = false;
                }
            }
            catch (Exception e)
            {
                ModCommon.TraceLog("Error ChatSettingPopup-OnWinningTextPicker " + e.Message.ToString());
            }
        }

        /// <summary>
        /// Unlike the colour pickers, this handler subscribes to nothing; it only switches which
        /// slide is visible.
        /// </summary>
        private void OnFontSizePicker(object sender, EventArgs args)
        {
            try
            {
                //to make font size picker as visible
                if (FontSizeSLide.IsVisible)
                {
                    FontSizeSLide.IsVisible = false;
                }
                else
                {
                    FontSizeSLide.IsVisible = true;
                    // to hide other views other then font size picker.
                    ColorPickerSlide1.IsVisible = false;
                    ColorPickerSlide2.IsVisible = false;
                    ColorPickerSlide3.IsVisible = false;
                }
            }
            catch (Exception e)
            {
                ModCommon.TraceLog("Error ChatSettingPopup-OnFontSizePicker " + e.Message.ToString());
            }
        }

        /// <summary>
        /// Maps the size label to a point size kept as a string: "Small" gives "12", "Medium" gives
        /// "15" and "Large" gives "18". Any other string leaves both view model properties
        /// unchanged.
        /// </summary>
        void FontSizeCommand(dynamic ObjParameter)
        {
            try
            {
                //To save the selected font size to your saved variable and you can use this variable value to display font size in game play page
                if (ObjParameter == "Small")
                {
                    vm.ChatFontSize = "12";
                    vm.ChatFontSizeText = "Small";
                }
                else if (ObjParameter == "Medium")
                {
                    vm.ChatFontSize = "15";
                    vm.ChatFontSizeText = "Medium";
                }
                else if (ObjParameter == "Large")
                {
                    vm.ChatFontSize = "18";
                    vm.ChatFontSizeText = "Large";
                }
                // The slide is hidden even when the label matched none of the three cases.
                HideFontSizeSlide();
            }
            catch (Exception e)
            {
                ModCommon.TraceLog("Error ChatSettingPopup FontSizeCommand " + e.Message.ToString() + e.StackTrace);
            }
        }

        void HideFontSizeSlide()
        {
            FontSizeSLide.IsVisible = false;
        }
        /// <summary>
        /// The toggle state comes from Check.Opacity. An exact comparison with 0 works because this
        /// class only ever assigns 0 or 1. For example, when Check is hidden (0), a tap shows Check
        /// and sets DisableEmo to true.
        /// </summary>
        void OnDisableEmo(object sender, EventArgs args)
        {
            try
            {
                //If visible make case to disable emoticons
                if (Check.Opacity == 0)
                {
                    Check.Opacity = 1;
                    Uncheck.Opacity = 0;
                    vm.DisableEmo = true;
                }//If  not visible make case to enable emoticons
                else
                {
                    Uncheck.Opacity = 1;
                    Check.Opacity = 0;
                    vm.DisableEmo = false;
                }
            }
            catch (Exception e)
            {
                ModCommon.TraceLog("Error ChatSettingPopup OnDisableEmo " + e.Message.ToString() + e.StackTrace);
            }
        }
        /// <summary>
        /// Copies the view model values back into SettingsImplementationChanges. Both the save
        /// touch handler and ResetSetting call it, so any new setting added to the popup must also
        /// be copied here to persist.
        /// </summary>
        public void SaveChatSetting()
        {
            try
            {
                // Saving the values to the corresponding variables
                SettingsImplementationChanges.DColor = vm.SelectedDealerColor;
                SettingsImplementationChanges.PColor = vm.SelectedPlayerColor;
                SettingsImplementationChanges.WColor = vm.SelectedWinningTextColor;
                SettingsImplementationChanges.ChatFontSizeText = vm.ChatFontSizeText;
                SettingsImplementationChanges.DisableEmoticons = vm.DisableEmo;
                SettingsImplementationChanges.ChatFontSize = vm.ChatFontSize;
            }
            catch (Exception e)
            {
                ModCommon.TraceLog("Error ChatSettingPopup SaveChatSetting " + e.Message.ToString() + e.StackTrace);
            }
        }
        /// <summary>
        /// Closes all four slides together, whatever their current visibility.
        /// </summary>
        private void HideAllSlides(object sender, EventArgs args)
        {
            try
            {
                ColorPickerSlide1.IsVisible = false;
                ColorPickerSlide2.IsVisible = false;
                ColorPickerSlide3.IsVisible = false;
                FontSizeSLide.IsVisible = false;
            }
            catch (Exception e)
            {
                ModCommon.TraceLog("Error ChatSettingPopup HideAllSlides " + e.Message.ToString() + e.StackTrace);
            }
        }


        /// <summary>
        /// Closes the popup without saving. The stack-count check keeps PopAsync from being called
        /// when no popup is on the stack.
        /// </summary>
        private void CancelHandle_TouchCompleted(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            if (PopupNavigation.Instance.PopupStack.Count > 0)
            {
                // PopAsync is not awaited, so the handler returns before the popup has finished
                // closing.
                PopupNavigation.Instance.PopAsync();
            }
        }

        private void Handle_TouchCompleted(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {
                // Saving comes before the toast and the pop, so the stored values are updated
                // before the popup leaves.
                SaveChatSetting();
                CustomToast.ShortMessage("Chat settings saved successfully!!!");
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    PopupNavigation.Instance.PopAsync();
                }
            }
            catch (Exception e)
            {
                ModCommon.TraceLog("Error ChatSettingPopup Handle_TouchCompleted " + e.Message.ToString() + e.StackTrace);
            }
        }
        /// <summary>
        /// Behaves the same as the cancel touch handler: it closes without saving.
        /// </summary>
        private void OnBtnClosePopup(object sender, EventArgs args)
        {
            if (PopupNavigation.Instance.PopupStack.Count > 0)
            {
                PopupNavigation.Instance.PopAsync();
            }
        }
        //Resets the setting
        private void ResetSetting(object sender, EventArgs args)
        {
            try
            {
                // The chained assignment writes the default colour into both the stored settings
                // and the view model in one step. GetDColorList is then called after the stored
                // value has changed.
                vm.SelectedDealerColor = SettingsImplementationChanges.DColor = "#00ffff";                
                ColorPickerSlide1.GetDColorList();
                vm.SelectedPlayerColor = SettingsImplementationChanges.PColor = "#FFFFFF";
                ColorPickerSlide2.GetPColorList();
                vm.SelectedWinningTextColor = SettingsImplementationChanges.WColor = "#FFFFFF";
                ColorPickerSlide3.GetWTColorList();
                // Resets to "Small"/"12", the same pair that FontSizeCommand sets for "Small".
                vm.ChatFontSizeText = "Small";
                vm.ChatFontSize = "12";
                // Only switches the toggle off when Check is showing. When Check is already
                // hidden, the toggle and DisableEmo are left as they are.
                if(Check.Opacity == 1)
                {
                    Check.Opacity = 0;
                    Uncheck.Opacity = 1;
                    vm.DisableEmo = false;
                }               
                // Refreshes the font slide with the reset label so it matches the view model.
                FontSizeSLide.FontSizeViewLoad(vm.ChatFontSizeText);
                // Persists the font size and toggle as well, so the reset takes effect without
                // pressing save, even though the colours were already written above.
                SaveChatSetting();
                CustomToast.ShortMessage("Chat settings Reset successfully!!!");
            }
            catch (Exception e)
            {
                ModCommon.TraceLog("Error ChatSettingPopup ResetSetting " + e.Message.ToString() + e.StackTrace);
            }
        }
        #endregion

        #region Other Methods
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Cleared whenever the popup leaves the screen, whether it closed through save, cancel
            // or close.
            IsPageOpen = false;
        }

        protected override bool OnBackButtonPressed()
        {
           // Returns false, so the back press is not marked as handled by this page.
           return false;
        }
        #endregion
    }
}
