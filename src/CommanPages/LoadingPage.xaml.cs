/*
 * Hosts the loading view, whose layout is built from its compiled XAML by InitializeComponent.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalriBex.Views.CommanPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoadingPage : ContentView
    {
        public LoadingPage()
        {
            InitializeComponent();
        }
    }
}
