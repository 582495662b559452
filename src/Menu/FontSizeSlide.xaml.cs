/*
 * Runs a three-option font size picker in which each tap shows only the tapped option's check
 * mark, setting its opacity to 1 and the others to 0, then raises FontSizeCommand with "Small",
 * "Medium" or "Large". FontSizeViewLoad sets the same marks from a saved name without raising the
 * event, so a host can show the current choice first. Exceptions in each handler are caught and
 * traced, not rethrown.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CallaLio.Views.Menu
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FontSizeSlide : ContentView
    {
        /// <summary>
        /// Raised after the marks change; with no subscriber, a tap only updates the marks.
        /// </summary>
        public event FontSizeCommandDelegate FontSizeCommand;


        public FontSizeSlide()
        {
            InitializeComponent();
        }
        void OnItemSmallClick(object sender, EventArgs args)
        {
            try
            {
                // Opacity 0 hides a mark but keeps its layout space, so rows don't shift.
                Chk_Small.Opacity = 1;
                Chk_Medium.Opacity = 0;
                Chk_Large.Opacity = 0;
                this.FontSizeCommand?.Invoke("Small");
            }
            catch (Exception err) { CallaLio.UtilityClasses.ModCommon.TraceLog("Error Menus-FontSizeSlide-OnItemSmallClick " + err.Message); }
        }

        void OnItemMediumClick(object sender, EventArgs args)
        {
            try
            {
                Chk_Small.Opacity = 0;
                Chk_Medium.Opacity = 1;
                Chk_Large.Opacity = 0;
                this.FontSizeCommand?.Invoke("Medium");
            }
            catch (Exception err) { CallaLio.UtilityClasses.ModCommon.TraceLog("Error Menus-FontSizeSlide-OnItemMediumClick " + err.Message); }
        }
        void OnItemLargeClick(object sender, EventArgs args)
        {
            try
            {
                Chk_Small.Opacity = 0;
                Chk_Medium.Opacity = 0;
                Chk_Large.Opacity = 1;
                this.FontSizeCommand?.Invoke("Large");
            }
            catch (Exception err) { CallaLio.UtilityClasses.ModCommon.TraceLog("Error Menus-FontSizeSlide-OnItemLargeClick " + err.Message); }
        }

        /// <summary>
        /// Only the exact, case-sensitive names match; "small", say, leaves every mark unchanged.
        /// </summary>
        public void FontSizeViewLoad(string StrName)
        {
            try
            {
                if (StrName == "Small")
                {
                    Chk_Small.Opacity = 1;
                    Chk_Medium.Opacity = 0;
                    Chk_Large.Opacity = 0;
                }
                else if (StrName == "Medium")
                {
                    Chk_Small.Opacity = 0;
                    Chk_Medium.Opacity = 1;
                    Chk_Large.Opacity = 0;
                }
                else if (StrName == "Large")
                {
                    Chk_Small.Opacity = 0;
                    Chk_Medium.Opacity = 0;
                    Chk_Large.Opacity = 1;
                }
            }
            catch (Exception err) { CallaLio.UtilityClasses.ModCommon.TraceLog("Error Menus-FontSizeSlide-OnItemLargeClick " + err.Message); }
        }
    }
}
