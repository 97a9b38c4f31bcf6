/*
 * Lets the user choose a table, a face-card deck and a back-card design from three flow lists, all
 * filled from one ProfilePageViewModel when the page appears. Tapping an item highlights it by
 * setting its ImageOpacity2 to 1 and the rest of that list to 0, and records its name in the view
 * model. Nothing is stored until the save handler copies the three names into
 * SettingsImplementationChanges, calls ModCommon.SetFaceCard and sends "ChangeTableTheme". Reset
 * handlers instead write fixed default names into both the view model and the settings at once,
 * then reload the lists. Each step catches and traces its own exceptions.
 */
using System;
using RalriBex.UtilityClasses;
using RalriBex.ViewModels.Profile;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalriBex.Views.Profile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ThemeSettingPopupPage : Rg.Plugins.Popup.Pages.PopupPage
    {
        /// <summary>
        /// This page only ever clears the flag, in OnDisappearing.
        /// </summary>
        public bool IsPageOpen = false;
        /// <summary>
        /// One view model per page instance; it is both the binding context and the source of all
        /// three lists, and it holds the tapped choices until they are saved or reset.
        /// </summary>
        ProfilePageViewModel vm = new ProfilePageViewModel();


        public ThemeSettingPopupPage()
        {
            // Set before InitializeComponent, so the XAML bindings resolve against vm as soon as
            // they are created.
            this.BindingContext = vm;
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // The three loads are async void and not awaited, so they run interleaved and each
            // list is assigned whenever its own fetch finishes, in no fixed order.
            GetTableList();
            GetFaceCardList();
            GetBackCardList();
        }

        /// <summary>
        /// The caller cannot await this; any failure in the fetch or the assignment is traced here
        /// and the list keeps its previous source.
        /// </summary>
        public async void GetBackCardList()
        {
            try
            {
                await vm.ShowBackCardList();
                BackCardItemList.FlowItemsSource = vm.BackCardList;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error SoundSettings-GetBackCardList " + ex.Message.ToString());
            }

        }

        public async void GetFaceCardList()
        {
            try
            {
                await vm.ShowFaceCardList();
                FaceCardItemList.FlowItemsSource = vm.CardList;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error SoundSettings-GetFaceCardList " + ex.Message.ToString());
            }

        }

        public async void GetTableList()
        {
            try
            {
                await vm.ShowTableList();
                TableItemList.FlowItemsSource = vm.TableList;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error SoundSettings-GetTableList " + ex.Message.ToString());
            }

        }

        /// <summary>
        /// A null item is ignored; any other tapped item is handed to the table selection logic.
        /// </summary>
        void ItemTapped(Object sender, ItemTappedEventArgs e)
        {
            try
            {
                if (e.Item == null)
                {
                    return;
                }
                else
                {
                    TableItemTapped(e.Item);
                }

            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error theme-ItemTapped " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Same guard as ItemTapped, routed to the face-card list.
        /// </summary>
        void FaceCardTapped(Object sender, ItemTappedEventArgs e)
        {
            try
            {
                if (e.Item == null)
                {
                    return;
                }
                else
                {
                    FaceItemTapped(e.Item);
                }

            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error theme-ItemTapped " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Same guard, routed to the back-card list.
        /// </summary>
        void BackCardTapped(Object sender, ItemTappedEventArgs e)
        {
            try
            {
                if (e.Item == null)
                {
                    return;
                }
                else
                {
                    BackItemTapped(e.Item);
                }

            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error theme-ItemTapped " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// With three back cards and the second tapped, the opacities become 0, 1, 0 and
        /// SelectedBackCard takes that item's BackCardName. The object is reached through dynamic,
        /// so an item without these members throws at run time. The loop has already run by then,
        /// so every item is left at 0 and the exception is traced.
        /// </summary>
        void BackItemTapped(object ObjTemp)
        {
            try
            {
                foreach (var Item in vm.BackCardList)
                {
                    Item.ImageOpacity2 = 0;
                }

                ((dynamic)ObjTemp).ImageOpacity2 = 1;
                vm.SelectedBackCard = ((dynamic)ObjTemp).BackCardName;
            }
            catch (Exception ex)
            {

                ModCommon.TraceLog("Error Cashier-BankListItemTapped " + ex.Message.ToString());
            }
        }

        void FaceItemTapped(object ObjTemp)
        {
            try
            {
                foreach (var Item in vm.CardList)
                {
                    Item.ImageOpacity2 = 0;
                }

                ((dynamic)ObjTemp).ImageOpacity2 = 1;
                // The face list exposes the chosen name as CardName, not BackCardName.
                vm.SelectedFaceCard = ((dynamic)ObjTemp).CardName;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Theme-FaceItemTapped " + ex.Message.ToString());
            }
        }

        void TableItemTapped(object ObjTemp)
        {
            try
            {
                foreach (var Item in vm.TableList)
                {
                    Item.ImageOpacity2 = 0;
                }

                ((dynamic)ObjTemp).ImageOpacity2 = 1;
                // The table list exposes the chosen name as TableName.
                vm.SelectedTable = ((dynamic)ObjTemp).TableName;

            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Theme setting-TableItemTapped " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Cancel closes without saving, so tapped choices are dropped with the popup.
        /// </summary>
        void CancelHandle_TouchCompleted(Xamarin.Forms.VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            ClosePopup();
        }

        private void Handle_TouchCompleted(Xamarin.Forms.VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {
                // SaveThemeSetting traces its own errors and returns normally, so the toast and
                // the close follow even when saving failed.
                SaveThemeSetting();
                CustomToast.ShortMessage("Theme settings saved successfully!!!");
                ClosePopup();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Theme-Handle_TouchCompleted " + ex.Message.ToString());
            }
        }

        public void SaveThemeSetting()
        {
            try
            {
                // The settings are written before SetFaceCard and the message, so both see the new
                // names.
                SettingsImplementationChanges.TABLENAME = vm.SelectedTable;
                SettingsImplementationChanges.CARDDECK = vm.SelectedFaceCard;
                SettingsImplementationChanges.BACKCARDNAME = vm.SelectedBackCard;
                ModCommon.SetFaceCard();
                // Subscribers registered for this message with an App sender are told to refresh
                // the theme.
                MessagingCenter.Send<App>((App)Application.Current, "ChangeTableTheme");
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Theme-SaveThemeSetting " + ex.Message.ToString());
            }
        }

        void OnBtnClosePopup(object sender, EventArgs args)
        {
            ClosePopup();
        }

        public void ClosePopup()
        {
            try
            {
                // PopAsync runs only when a popup is on the stack. Its task is not awaited, so
                // ClosePopup returns before the animated pop finishes.
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    PopupNavigation.Instance.PopAsync(true);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Theme-ClosePopup " + ex.Message.ToString());
            }

        }

        public async void OnTableResetClick(Object sender, EventArgs args)
        {
            try
            {
                // The chain sets the view model and the stored table to the same default. Only
                // that is stored: face and back choices tapped but not yet saved stay unsaved.
                vm.SelectedTable = SettingsImplementationChanges.TABLENAME = "GameTable2";
                MessagingCenter.Send<App>((App)Application.Current, "ChangeTableTheme");
                // The list is fetched again and reassigned, so the shown items come from a fresh
                // fetch and not from the earlier tap highlights.
                await vm.ShowTableList();
                TableItemList.FlowItemsSource = vm.TableList;
                CustomToast.ShortMessage("Table settings Reset successfully!!!");
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Theme-OnTableResetClick " + ex.Message.ToString());
            }
        }

        public async void OnFaceCardResetClick(Object sender, EventArgs args)
        {
            try
            {
                // Unlike the table and back-card resets, this one also calls ModCommon.SetFaceCard
                // before sending the message, as saving does.
                vm.SelectedFaceCard = SettingsImplementationChanges.CARDDECK = "facecards1";
                ModCommon.SetFaceCard();
                MessagingCenter.Send<App>((App)Application.Current, "ChangeTableTheme");
                await vm.ShowFaceCardList();
                FaceCardItemList.FlowItemsSource = vm.CardList;
                CustomToast.ShortMessage("Facecard settings Reset successfully!!!");
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Theme-OnFaceCardResetClick " + ex.Message.ToString());
            }
        }

        public async void OnBackCardResetClick(Object sender, EventArgs args)
        {
            try
            {
                // Only the back-card name is stored; table and face choices tapped but not yet
                // saved stay unsaved.
                vm.SelectedBackCard = SettingsImplementationChanges.BACKCARDNAME = "backcard1";
                MessagingCenter.Send<App>((App)Application.Current, "ChangeTableTheme");
                await vm.ShowBackCardList();
                BackCardItemList.FlowItemsSource = vm.BackCardList;
                CustomToast.ShortMessage("Backcard settings Reset successfully!!!");
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Theme-OnBackCardResetClick " + ex.Message.ToString());
            }
        }

        public void OnResetTapClick(object sender, EventArgs args)
        {
            // This tap wrapper exists so the reset can be bound as an event handler; OnResetClick
            // does the work.
            OnResetClick();
        }

        public async void OnResetClick()
        {
            try
            {
                // All three defaults are stored, which overwrites any unsaved taps.
                // SaveThemeSetting then copies the same values from vm again and runs SetFaceCard
                // and the message once for all three.
                vm.SelectedTable = SettingsImplementationChanges.TABLENAME = "GameTable2";
                vm.SelectedFaceCard = SettingsImplementationChanges.CARDDECK = "facecards1";
                vm.SelectedBackCard = SettingsImplementationChanges.BACKCARDNAME = "backcard1";
                SaveThemeSetting();
                // The reloads are awaited one after another in the order back, face, table, so a
                // failure stops the rest and skips the toast.
                await vm.ShowBackCardList();
                BackCardItemList.FlowItemsSource = vm.BackCardList;

                await vm.ShowFaceCardList();
                FaceCardItemList.FlowItemsSource = vm.CardList;

                await vm.ShowTableList();
                TableItemList.FlowItemsSource = vm.TableList;
                CustomToast.ShortMessage("Theme settings Reset successfully!!!");
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error theme-OnResetClick " + ex.Message.ToString());
            }

        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Clearing the flag here covers every way the popup closes, including cancel, save,
            // reset-free close and back.
            IsPageOpen = false;
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning false leaves the back press unhandled, so the default back behaviour runs
            // instead of being blocked.
            return false;
        }
    }
}
