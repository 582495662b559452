/*
 * Shows a popup page whose list view displays the app-wide popular hands collection, bound once
 * when the page is built.
 */
using CallaLio.Core;
using CallaLio.DAL;
using CallaLio.LogMgmt;
using CallaLio.MPModel.Entities;
using CallaLio.UtilityClasses;
using CallaLio.Views.Account;
using CallaLio.Views.Blog;
using CallaLio.Views.Fantasy;
using CallaLio.Views.FantasyMyTeam.Constant;
using CallaLio.Views.Game;
using CallaLio.Views.LeaderBoard;
using CallaLio.Views.Menu;
using CallaLio.Views.Profile;
using CallaLio.ViewSpades;
using Plugin.SimpleAudioPlayer;
using System.Net.Http;
using System.Timers;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Rg.Plugins.Popup.Services;
using CallaLio.Views.DropCard;

namespace CallaLio.Views.CocossharpGameTable.POPUPPAGES
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectHandForVisualizer : Rg.Plugins.Popup.Pages.PopupPage
    {
        public SelectHandForVisualizer()
        {
            // Must run before the next line, because it creates popularHandListView from the XAML
            // markup; otherwise that field would still be null.
            InitializeComponent();

            // Only the current reference is captured, so assigning a new list to
            // App.PopularHandList later does not rebind this view.
            this.popularHandListView.ItemsSource = App.PopularHandList;
        }

    }

}
