#pragma warning disable 1591

namespace RalriBex.Views.Lobby {
    
    
    [global::Xamarin.Forms.Xaml.XamlFilePathAttribute("Views\\Lobby\\NewTourneyLobby.xaml")]
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class NewTourneyLobby : global::Xamarin.Forms.ContentPage, global::System.IDisposable {
    }
}
