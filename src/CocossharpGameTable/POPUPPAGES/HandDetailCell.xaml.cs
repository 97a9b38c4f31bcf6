using Xamarin.Forms;

namespace RalriBex.Views.CocossharpGameTable.POPUPPAGES
{
    /// <summary>A row of the hand replayer's list: hand id, winner, pot and the winning cards.</summary>
    public partial class HandDetailCell : ViewCell
    {
        public HandDetailCell()
        {
            InitializeComponent();
        }
    }
}
