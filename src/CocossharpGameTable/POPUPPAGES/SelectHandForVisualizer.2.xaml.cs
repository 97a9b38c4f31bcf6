using Plugin.Multilingual;

using Rg.Plugins.Popup.Services;

using System;
using System.Linq;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalriBex.Views.CocossharpGameTable.POPUPPAGES
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectHandForVisualizer : Rg.Plugins.Popup.Pages.PopupPage
    {

        public SelectHandForVisualizer()
        {
            InitializeComponent();

            // Arabic is detected by its native culture name; any other culture gets left-to-right.
            if (CrossMultilingual.Current.CurrentCultureInfo.NativeName.Contains("العربية"))
            {
                this.FlowDirection = FlowDirection.RightToLeft;
            }
            else
            {
                this.FlowDirection = FlowDirection.LeftToRight;
            }
        }
        void Cell_OnAppearing(object sender, EventArgs e)
        {
            var viewCell = (ViewCell)sender;
            // Each appearing cell sets the list's shared RowHeight to its own rendered height, so
            // the last cell to appear decides the height for all rows; the int cast drops any
            // fractional part.
            PreviousWinningHandsList.RowHeight = (int)viewCell.View.Height;
        }

        private void PreviousWinningHandsList_ItemTapped(object sender, ItemTappedEventArgs e)
        {
        }

    }
}
