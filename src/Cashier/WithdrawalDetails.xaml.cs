/*
 * Holds a pair of settable strings, a key and a value, with no logic or validation.
 */
using Newtonsoft.Json;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

#pragma warning disable
namespace CallaLio.Views.Cashier
{
    public class WithdrawData
    {
        public string DisplayKey { get; set; }
        public string DisplayValue { get; set; }
    }
}
