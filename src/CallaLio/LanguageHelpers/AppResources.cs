using System.Globalization;
using System.Reflection;
using System.Resources;

namespace CallaLio.LanguageHelpers
{
    /// <summary>Texts of the app's string resources that code reads by name.</summary>
    public static class AppResources
    {
        static readonly ResourceManager Resources = new ResourceManager("CallaLio.Resources.AppResources", typeof(AppResources).GetTypeInfo().Assembly);

        public static string TransactionHistory => Resources.GetString("TransactionHistory", CultureInfo.CurrentUICulture);
    }
}
