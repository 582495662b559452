using System.Linq;
using Xamarin.Forms;

namespace CallaLio.NativeControls
{
    /// <summary>An entry drawn by the platform: with or without border and background, digits only if asked.</summary>
    public class NativeEntry : Entry
    {
        public static readonly BindableProperty IsOnlyNumbersProperty =
            BindableProperty.Create(nameof(IsOnlyNumbers), typeof(bool), typeof(NativeEntry), false);

        public bool IsShowBGC { get; set; }
        public bool IsBorderless { get; set; }

        public bool IsOnlyNumbers
        {
            get => (bool)GetValue(IsOnlyNumbersProperty);
            set => SetValue(IsOnlyNumbersProperty, value);
        }

        public NativeEntry()
        {
            TextChanged += (sender, e) =>
            {
                if (IsOnlyNumbers && e.NewTextValue != null && !e.NewTextValue.All(char.IsDigit))
                    Text = e.OldTextValue;
            };
        }
    }
}
