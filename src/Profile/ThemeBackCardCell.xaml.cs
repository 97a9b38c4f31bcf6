using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalriBex.Views.Profile
{
    /// <summary>A back-card theme cell: the card, its selection mark (ImageOpacity2) and its name.</summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ThemeBackCardCell : ContentView
    {
        public ThemeBackCardCell()
        {
            InitializeComponent();
        }
    }
}
