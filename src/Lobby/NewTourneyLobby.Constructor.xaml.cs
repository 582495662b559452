/*
 * Constructs the NewTourneyLobby page, a XAML-compiled content page that also implements
 * IDisposable.
 */
using CallaLio.Helpers;
using CallaLio.Helpers.Enum;
using CallaLio.ManageGame;
using CallaLio.Models;
using CallaLio.Services;
using CallaLio.Services.HttpException;
using CallaLio.Styles.PopupView;
using CallaLio.ViewModel;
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
        public NewTourneyLobby()
        {
            // Builds the page from its compiled XAML; named elements stay unset until this
            // returns, so code using them must come after.
            InitializeComponent();
        }
    }
}
