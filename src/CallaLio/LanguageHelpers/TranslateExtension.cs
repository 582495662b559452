using System;
using System.Globalization;
using System.Reflection;
using System.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CallaLio.LanguageHelpers
{
    /// <summary>
    /// {i18n:Translate key}: the text of the key in the app's string resources, or the key
    /// itself when it has none.
    /// </summary>
    [ContentProperty("Text")]
    public class TranslateExtension : IMarkupExtension
    {
        // The XAML names some keys in two cases (LblCancel, lblCancel).
        static readonly ResourceManager Resources = new ResourceManager("CallaLio.Resources.AppResources", typeof(TranslateExtension).GetTypeInfo().Assembly) { IgnoreCase = true };

        public string Text { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            if (Text == null)
                return string.Empty;
            return Resources.GetString(Text, CultureInfo.CurrentUICulture) ?? Text;
        }
    }
}
