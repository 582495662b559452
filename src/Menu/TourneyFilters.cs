/*
 * A panel with a game-type picker and an Apply button. Picking writes the code straight into the
 * static TournamentFilters.GameType, so the choice is global and takes effect without Apply. Apply
 * only raises ItemClicked_Reset so the owner can react, for example by closing the panel.
 */
using CallaLio.Models;
using CallaLio.UtilityClasses;
using System;
using Xamarin.Forms;

namespace CallaLio.Views.Menu
{
    /// <summary>
    /// The poker tourney lobby's filter panel: the game type to list and a button that closes
    /// the panel with the choice kept (ItemClicked_Reset).
    /// </summary>
    public class TourneyFilters : ContentView
    {
        public event EventHandler ItemClicked_Reset;
        public readonly Picker GameTypePicker;
        public readonly Button BtnTourneyFilterReset;

        public TourneyFilters()
        {
            GameTypePicker = new Picker { Title = "Game type", TextColor = Color.White };
            // Only the codes AT, TX and OH are offered, the first three of GameTypeList's table,
            // and they are shown as codes rather than names.
            GameTypePicker.Items.Add("AT");
            GameTypePicker.Items.Add("TX");
            GameTypePicker.Items.Add("OH");
            GameTypePicker.SelectedIndexChanged += (sender, e) =>
            {
                try
                {
                    // An index of -1, meaning nothing is picked, leaves the stored filter
                    // unchanged.
                    if (GameTypePicker.SelectedIndex >= 0)
                        TournamentFilters.GameType = GameTypePicker.Items[GameTypePicker.SelectedIndex];
                }
                catch (Exception ex)
                {
                    ModCommon.TraceLog("Error TourneyFilters-GameTypePicker " + ex.Message);
                }
            };
            BtnTourneyFilterReset = new Button { Text = "Apply" };
            // The button's own EventArgs is forwarded with this panel as the sender.
            BtnTourneyFilterReset.Clicked += (sender, e) => ItemClicked_Reset?.Invoke(this, e);
            Content = new StackLayout { BackgroundColor = Color.FromRgb(33, 33, 33), Padding = 10, Children = { GameTypePicker, BtnTourneyFilterReset } };
        }
    }
}
