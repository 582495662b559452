using CallaLio.Models;
using CallaLio.UtilityClasses;
using CallaLio.ViewModels.GameTables;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CallaLio.Views.GameTables
{
    /// <summary>
    /// The poker ring table opened from a lobby row. Only its deal cards are in the first commit
    /// (GameTable.Card.cs): no seats, betting or table socket.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GameTable : ContentPage
    {
        Image DealCards1, DealCards2, DealCards3, DealCards4, DealCards5, DealCards6, DealCards7, DealCards8, DealCards9, DealCards10;

        public GameTable(Table row)
        {
            try
            {
                InitializeComponent();
                BindingContext = new GameTablesViewModel(row);
                DealCards();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTable-GameTable " + ex.Message);
            }
        }
    }
}
