using System;
using System.Linq;
using System.Threading.Tasks;
using RalriBex.UtilityClasses;
using RalriBex.Views.CocossharpGameTable.POPUPPAGES;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using TouchEffect.EventArgs;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalriBex.Views.CommanPages
{
    /// <summary>Asks "Are you sure?"; PopupClose is raised on Yes only, after the popup has closed.</summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConfirmationPage : PopupPage
    {
        public event PopupCloseDelegate PopupClose;

        /// <summary>Set by whoever shows the popup; cleared on Yes and when it disappears.</summary>
        public bool IsPageOpen = false;

        public ConfirmationPage()
        {
            InitializeComponent();
        }

        async void OnBtnYes(VisualElement sender, TouchCompletedEventArgs args)
        {
            try
            {
                // Only the first Yes answers; a second tap while the popup closes does nothing.
                if (!IsPageOpen) return;
                IsPageOpen = false;
                await ClosePopup();
                if (PopupClose != null)
                {
                    await PopupClose();
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ConfirmationPage OnBtnYes " + ex.Message);
            }
        }

        async void OnBtnNo(VisualElement sender, TouchCompletedEventArgs args)
        {
            await ClosePopup();
        }

        async void OnBtnClosePopup(object sender, EventArgs args)
        {
            await ClosePopup();
        }

        public async Task ClosePopup()
        {
            try
            {
                if (PopupNavigation.Instance.PopupStack.Contains(this))
                {
                    await PopupNavigation.Instance.RemovePageAsync(this, true);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ConfirmationPage ClosePopup " + ex.Message);
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            IsPageOpen = false;
        }
    }
}
