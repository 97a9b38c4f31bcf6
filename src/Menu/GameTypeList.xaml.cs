/*
 * Shows a list of game types and reports the tapped one's name and id through OnSelectGameType.
 * Loading starts from the constructor: ModCommon fetches the list only when its cached copy is
 * null, and the result is then bound to ListGameType.
 */
using System;
using System.Threading.Tasks;
using DLToolkit.Forms.Controls;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using RalriBex.UtilityClasses;

namespace RalriBex.Views.Menu
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GameTypeList : ContentView
    {
        private dynamic TapData;
        public GameTypeList()
        {
            InitializeComponent();
            // Not awaited, so the constructor returns before the list is bound.
            ShowGameList();
        }

        public async Task ShowGameList()
        {
            try
            {
                if (ModCommon.ObjGameTypeList == null)
                {
                    await ModCommon.GetGameList();
                }
                ListGameType.ItemsSource = ModCommon.ObjGameTypeList.ObjGameListDetails;

            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ShowSettingList : " + ex.Message);
            }
        }

        private void Handle_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                if (e.Item == null) return;
                TapData = e.Item;
                // Both members are resolved at run time, so an item without GameName or GameID
                // throws here and the catch only traces it.
                OnSelectGameType(TapData.GameName, TapData.GameID);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Visualizer-Handle_ItemTapped " + ex.Message.ToString());
            }
        }

        public event SelectedGameTypeDelegate OnSelectGameType;
    }
}
