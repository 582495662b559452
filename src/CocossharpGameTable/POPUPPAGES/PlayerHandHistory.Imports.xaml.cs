using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Services;
using CallaLio.LanguageResources;
using CallaLio.Models;
using CallaLio.Services;
using Lottie.Forms;
using Plugin.SimpleAudioPlayer;

namespace CallaLio.Views.CocossharpGameTable.POPUPPAGES
{
    public partial class PlayerHandHistory : Rg.Plugins.Popup.Pages.PopupPage, IDisposable
    {
    }
}
