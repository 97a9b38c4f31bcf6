#pragma warning disable 1591

namespace RalriBex.Views.CocossharpGameTable.POPUPPAGES {
    
    
    [global::Xamarin.Forms.Xaml.XamlFilePathAttribute("Views\\CocossharpGameTable\\POPUPPAGES\\PlayerHandHistory.xaml")]
    public partial class PlayerHandHistory : global::Rg.Plugins.Popup.Pages.PopupPage {
        
        /// <summary>
        /// OnClickHandHistoryImage and OnClickReturnImage show one at a time: the history button
        /// appears with the detail panel, and the return button appears with the list.
        /// </summary>
        private global::RalriBex.Views.ActionButton.SubmitImage OnClickHandHistoryImage;
        
        private global::RalriBex.Views.ActionButton.SubmitImage OnClickReturnImage;
        
        private global::Xamarin.Forms.Grid LastHandDetails;
        
        private global::Xamarin.Forms.Label lblHandStartTime;
        
        private global::Xamarin.Forms.Label lblHandNumber;
        
        private global::Xamarin.Forms.Label lblHandBlinds;
        
        private global::Xamarin.Forms.Label lblTourId;
        
        private global::Xamarin.Forms.ListView LastHandDetailsListView;
        
        private global::Xamarin.Forms.Grid HandHistoryListGrid;
        
        private global::Xamarin.Forms.ListView HandHistoryListview;
        
        private global::Xamarin.Forms.Label lblNoHandsPlayed;
        
        private global::RalriBex.Views.CommanPages.LoadingPage PageLoader;
    }
}
