using Confetti;
using CallaLio.CustomControls;
using CallaLio.GamePlay.Tournaments;
using CallaLio.Helpers;
using CallaLio.Services;
using CallaLio.Views.GlobalTournaments;
using Plugin.Settings;
using RingProgress;
using Rg.Plugins.Popup.Services;
using System;
using System.Runtime.CompilerServices;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CallaLio.Views.Lobby
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewTourneyLobby : ContentPage, IDisposable
    {
    }
}
