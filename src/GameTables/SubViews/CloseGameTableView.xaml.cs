/*
 * Confirmation popup for closing a game table: OK raises PopupCommand with "CLOSETABLE" for
 * subscribers, then hides the view through ClosePopup, logging rather than throwing any error.
 */
using CallaLio.UtilityClasses;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace CallaLio.Views.GameTables.SubViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CloseGameTableView : ContentView
    {
        public event CocossharpGameTable.POPUPPAGES.PopupCommandDelegate PopupCommand;
        public CloseGameTableView()
        {
            InitializeComponent();
        }
        void OnBtnOK(object sender, EventArgs args)
        {
            try
            {
                // With no subscriber nothing is raised, but the popup still hides.
                this.PopupCommand?.Invoke(new string[] { "CLOSETABLE" });
                this.ClosePopup();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CloseGameTableView OnBtnClosePopup " + ex.Message + ex.StackTrace);
            }
        }
        public void ClosePopup()
        {
            try
            {
                // Runs from 0 to 1 over a one-millisecond length, so the callback hides the view
                // almost at once.
                this.Animate("HIDECLOSEGAMETABLEVIEW", (v) =>
                {
                    this.IsVisible = false;
                }, 0, 1, 1, 1);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CloseGameTableView-ClosePopup " + ex.Message);
            }
        }
    }
}
