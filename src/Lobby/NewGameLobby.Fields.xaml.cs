using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using RalriBex.Models;
using RalriBex.UtilityClasses;
using RalriBex.ViewModels.Lobby;
using Plugin.Settings;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Services;
using RalriBex.ViewModels;
using Newtonsoft.Json;

namespace RalriBex.Views.Lobby
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewGameLobby : ContentPage, IDisposable
    {
        private NewGameLobby ContentPageLobby;
        private Grid MainGrid;
        private Image BackgroungBG;
        private WebView CV_TopAdvertiseBanner;
        private Image GameMenuBG;
        private Image BtnAllGames;
        private Image BtnTexasGames;
        private Image BtnPLOGames;
        private Image Btn5CardsGames;
        private Image Btn6CardsGames;
        private Image Btn7CardsGames;
        private Image BtnFilterGames;
        private Grid grdHideFilter;
        private Image RB_HideTblImage;
        private Image RB_HideTblImage1;
        private Image RB_HideEmpttblImage;
        private Image RB_HideEmpttblImage1;
        private Image Info_Legend;
        private Grid TableColumnHeader;
        private ListView GameTableList;
        private DLToolkit.Forms.Controls.FlowListView GameTableGrid;
        private BoxView BGFrame;
        private Image lblGameLobbyNoDataFound;
        private Menu.MainLobbyFilters FilterOption;
        private LanmeRen.Views.Lobby.infoLegendicons InfoLegendIcons;
        private Menu.MenuOption MenuOption;
        private IPhone.IPhoneMenuOption IPhoneMenuOption;
        private ActivityIndicator ActPageLoder;
        private NativeControls.NativeLabel lblGeastureLable;
        private Image IconSwipeDownGesture;

        readonly GameLobbyViewModel vm = new GameLobbyViewModel();
        /// <summary>The tapped table row.</summary>
        RingGameTable ObjLobbyData;
        LobbyTables ObjLobbyTables;
        bool IsTapped;
        bool isBuyInAscDscClicked;
        bool isBlindsAscDscClicked;
        bool disposed;
        /// <summary>
        /// The handle wraps IntPtr.Zero with ownsHandle false, so disposing it never closes an
        /// operating-system handle.
        /// </summary>
        System.Runtime.InteropServices.SafeHandle handle = new Microsoft.Win32.SafeHandles.SafeFileHandle(IntPtr.Zero, false);

        public NewGameLobby()
        {
            // The context is set before the markup is loaded, so bindings in the markup resolve
            // against vm from the start.
            BindingContext = vm;
            InitializeComponent();
            // This is subscribed after InitializeComponent, so the controls exist by the time the
            // handler can run.
            vm.UpdateGameLobby += LoadLobbydata;
        }

        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                // The tap guard is cleared each time the page appears, so a table can be opened
                // again after coming back to the lobby.
                IsTapped = false;
                // The side menu and its background frame are always closed when the page appears.
                MenuOption_OnMenuClicked(false);
                LoadLobbydata();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Lobby-OnAppearing " + ex.Message);
            }
        }

        /// <summary>The top bar's menu icon opens or closes the side menu.</summary>
        public void Menuoption()
        {
            // The flag is read from whichever menu this user type uses, and the opposite value is
            // passed, so each tap flips the menu.
            MenuOption_OnMenuClicked(!(ModCommon.IsPlayMoneyUser ? vm.IsIPhoneMenuVisible : vm.IsMenuVisible));
        }

        async void Handle_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                // IsTapped blocks a second tap while a table is opening. It is cleared on failure
                // below, in OnGoToTable, and in OnAppearing.
                if (e.Item == null || IsTapped)
                    return;
                IsTapped = true;
                // An item that is not a RingGameTable throws here. The catch then clears IsTapped.
                ObjLobbyData = (RingGameTable)e.Item;
                await OnTapOpenGameTable();
            }
            catch (Exception ex)
            {
                IsTapped = false;
                ModCommon.TraceLog("Error Lobby-Handle_ItemTapped " + ex.Message);
            }
        }

        /// <summary>Opens the table under the loading popup, as a table opened from the active list.</summary>
        async Task OnGoToTable(object TableInfo)
        {
            await ModCommon.ShowGamePageLoading();
            OpenTableFromActive(TableInfo);
            // OpenTableFromActive only schedules its work on the main thread, so these flags are
            // cleared before the table has finished opening.
            vm.IsBusy = false;
            IsTapped = false;
        }
    }
}
