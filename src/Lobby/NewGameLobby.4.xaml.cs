using System;
using System.Runtime.CompilerServices;
using RalriBex.Models;
using RalriBex.Resx;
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
    }
}
