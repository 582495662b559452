/*
 * Draws a two-column bar with LOBBY on the left and CLOSE on the right, and re-raises their taps
 * as LobbyClicked and CloseBtnClicked. Only the close path catches and logs what its subscribers
 * throw.
 */
using CallaLio.Models;
using CallaLio.UtilityClasses;
using System;
using Xamarin.Forms;

namespace CallaLio.Views.Rummy.RummyTable
{
    /// <summary>
    /// The bar on top of the table: LOBBY returns to the lobby, CLOSE leaves the table.
    /// </summary>
    public class CSTRummyMultiTableTabBar : ContentView
    {
        public event EventHandler LobbyClicked;
        public event ExitTable CloseBtnClicked;
        public event Action<string> TabCardCommand;

        public CSTRummyMultiTableTabBar()
        {
            var lobby = new Button { Text = "LOBBY", HorizontalOptions = LayoutOptions.Start, FontSize = 11 };
            // The bar, not the button, is passed as the sender.
            lobby.Clicked += (s, e) => LobbyClicked?.Invoke(this, e);
            var close = new Button { Text = "CLOSE", HorizontalOptions = LayoutOptions.End, FontSize = 11 };
            close.Clicked += (s, e) =>
            {
                try
                {
                    CloseBtnClicked?.Invoke();
                }
                catch (Exception ex)
                {
                    ModCommon.TraceLog("Error CSTRummyMultiTableTabBar-CLOSE " + ex.Message);
                }
            };
            // Two equal star columns split the width in half, one button in each.
            var bar = new Grid { BackgroundColor = Color.FromHex("#80000000") };
            bar.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            bar.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            bar.Children.Add(lobby, 0, 0);
            bar.Children.Add(close, 1, 0);
            Content = bar;
        }
    }
}
