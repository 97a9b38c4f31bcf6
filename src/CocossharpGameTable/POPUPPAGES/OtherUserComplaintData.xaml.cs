/*
 * Lets the player report another player: the constructor keeps the reported user's id and shows
 * the name, and the submit button sends that id with the complaint text through the table popup
 * view model. The popup closes only when that call returns true; a false result leaves it open
 * with the text intact, and exceptions are logged.
 */
using System;
using RalriBex.UtilityClasses;
using RalriBex.ViewModels.GameTables;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using TouchEffect.EventArgs;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalriBex.Views.CocossharpGameTable.POPUPPAGES
{
    /// <summary>Reports another player of the table to the club ("report abuse").</summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OtherUserComplaintData : PopupPage
    {
        private readonly GameTablePopupViewModel vm = new GameTablePopupViewModel();
        private readonly string ComplaintUserId;

        public OtherUserComplaintData(string userName, string userId)
        {
            InitializeComponent();
            ComplaintUserId = userId;
            lblPlayerName.Text = userName;
        }

        private async void OnBtnSubmit(VisualElement sender, TouchCompletedEventArgs args)
        {
            try
            {
                // Leading and trailing spaces are trimmed before sending, so an all-space
                // complaint goes out as an empty string.
                if (await vm.SendPlayerComplaint(ComplaintUserId, txtComplaint.Text.Trim()))
                    OnBtnClosePopup(sender, args);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error OtherUserComplaintData-OnBtnSubmit " + ex.Message);
            }
        }

        private void OnBtnClosePopup(object sender, EventArgs args)
        {
            if (PopupNavigation.Instance.PopupStack.Count > 0)
                PopupNavigation.Instance.PopAsync();
        }
    }
}
