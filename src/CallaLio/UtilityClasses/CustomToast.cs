/*
 * Shows a short or long toast, at the default place or at the bottom, through the platform's
 * IToastMessage service. The three public methods only choose the isLong and isBottom flags they
 * pass to Show.
 */
using CallaLio.Models;
using System;
using Xamarin.Forms;

namespace CallaLio.UtilityClasses
{
    /// <summary>
    /// Shows a toast through the phone's IToastMessage.
    /// </summary>
    public static class CustomToast
    {
        public static void ShortMessage(string message)
        {
            Show(message, false, false);
        }

        public static void LongMessage(string message)
        {
            Show(message, true, false);
        }

        public static void LongMessageBottom(string message)
        {
            Show(message, true, true);
        }

        static void Show(string message, bool isLong, bool isBottom)
        {
            try
            {
                // Nothing is shown when no IToastMessage is registered. Any failure is logged
                // instead of thrown, so a toast never breaks its caller.
                DependencyService.Get<IToastMessage>()?.Show(message, isLong, isBottom);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CustomToast-Show " + ex.Message);
            }
        }
    }
}
