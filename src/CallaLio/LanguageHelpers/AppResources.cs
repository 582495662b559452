using System.Globalization;
using System.Reflection;
using System.Resources;

namespace CallaLio.LanguageHelpers
{
    /// <summary>
    /// The app's strings (Resources/AppResources.resx) by name, for code; XAML reads them
    /// through {i18n:Translate key}.
    /// </summary>
    public static partial class AppResources
    {
        static readonly ResourceManager ResourceManager = new ResourceManager("CallaLio.Resources.AppResources", typeof(AppResources).GetTypeInfo().Assembly);

        static string Get(string key) => ResourceManager.GetString(key, CultureInfo.CurrentUICulture) ?? key;

        public static string TransactionHistory => Get(nameof(TransactionHistory));

        public static string loadingplease_wait => Get(nameof(loadingplease_wait));
    }
}
