using System;
using ModernHttpClient;
using System.Net.Http;
using System.Security.Authentication;
using CallaLio.APIManager;
using CallaLio.Classes;
using CallaLio.CustomControl;
using CallaLio.Helper;
using CallaLio.Model;
using Plugin.Media.Abstractions;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.Xaml;

namespace CallaLio.Views.Lobby
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewTourneyLobby : ContentPage, IDisposable
    {
    }
}
