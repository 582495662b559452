// Stand-in for the Plugin.Multilingual package (not served here): the app's chosen culture, which also
// becomes the UI culture that resources are looked up in.
using System;
using System.Globalization;

namespace Plugin.Multilingual
{
    public interface IMultilingual
    {
        CultureInfo CurrentCultureInfo { get; set; }
    }

    public static class CrossMultilingual
    {
        static readonly Lazy<IMultilingual> _current = new Lazy<IMultilingual>(() => new Multilingual());

        public static IMultilingual Current => _current.Value;
    }

    class Multilingual : IMultilingual
    {
        CultureInfo _current = CultureInfo.CurrentUICulture;

        public CultureInfo CurrentCultureInfo
        {
            get => _current;
            set
            {
                _current = value ?? throw new ArgumentNullException(nameof(value));
                CultureInfo.CurrentUICulture = value;
                CultureInfo.DefaultThreadCurrentUICulture = value;
            }
        }
    }
}
