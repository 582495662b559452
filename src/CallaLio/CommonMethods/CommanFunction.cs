using CallaLio.UtilityClasses;
using CallaLio.Views.CommanPages;
using System;

namespace CallaLio.CommonMethods
{
    /// <summary>
    /// Helpers shared by the pages.
    /// </summary>
    public static class CommanFunction
    {
        /// <summary>Shows or hides a page's loader, with the text it is waiting for.</summary>
        public static void ActivityIndicatorLoader(LoadingPage loader, bool IsShow, string message)
        {
            try
            {
                loader.IsVisible = IsShow;
                Xamarin.Forms.AutomationProperties.SetName(loader, IsShow ? message : null);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CommanFunction-ActivityIndicatorLoader " + ex.Message);
            }
        }
    }
}
