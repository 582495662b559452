/*
 * Extends Entry with flags that shape its look and its input. The look flags are for the platform
 * renderer. IsMobileNumbers switches the keyboard to the telephone pad, and IsOnlyNumbers makes
 * the entry refuse any text that is not all digits.
 */
using System.Linq;
using Xamarin.Forms;

namespace CallaLio.NativeControls
{
    /// <summary>
    /// The app's entry. The phone's renderer reads these flags: the login-field background, the
    /// custom password look, and a keypad of digits for mobile numbers.
    /// </summary>
    public class NativeEntry : Entry
    {
        public static readonly BindableProperty IsLoginPassBGProperty =
            BindableProperty.Create(nameof(IsLoginPassBG), typeof(bool), typeof(NativeEntry), false);

        public static readonly BindableProperty IsCustomtPasswordProperty =
            BindableProperty.Create(nameof(IsCustomtPassword), typeof(bool), typeof(NativeEntry), false);

        /// <summary>
        /// Registered by a string name because no CLR property wraps it. When it turns true, the
        /// keyboard becomes Keyboard.Telephone; turning it false leaves the keyboard as it is.
        /// </summary>
        public static readonly BindableProperty IsMobileNumbersProperty =
            BindableProperty.Create("IsMobileNumbers", typeof(bool), typeof(NativeEntry), false,
                propertyChanged: (bindable, oldValue, newValue) => { if ((bool)newValue) ((Entry)bindable).Keyboard = Keyboard.Telephone; });

        public bool IsLoginPassBG
        {
            get => (bool)GetValue(IsLoginPassBGProperty);
            set => SetValue(IsLoginPassBGProperty, value);
        }

        public bool IsCustomtPassword
        {
            get => (bool)GetValue(IsCustomtPasswordProperty);
            set => SetValue(IsCustomtPasswordProperty, value);
        }

        public static readonly BindableProperty IsOnlyNumbersProperty =
            BindableProperty.Create(nameof(IsOnlyNumbers), typeof(bool), typeof(NativeEntry), false);

        public bool IsOnlyNumbers
        {
            get => (bool)GetValue(IsOnlyNumbersProperty);
            set => SetValue(IsOnlyNumbersProperty, value);
        }

        public NativeEntry()
        {
            // Reverts any change whose new text holds a non-digit: typing "12a" after "12" sets
            // Text back to "12". That raises TextChanged again with "12", which is all digits when
            // the old text was, so the revert stops there. Null text passes the check, and so does
            // empty text, because All is true when there are no characters.
            TextChanged += (sender, e) =>
            {
                if (IsOnlyNumbers && e.NewTextValue != null && !e.NewTextValue.All(char.IsDigit))
                    Text = e.OldTextValue;
            };
        }

        /// <summary>
        /// Plain properties, not bindable, so they can be set in XAML or code but cannot be binding
        /// targets.
        /// </summary>
        public bool IsPlayerEntry { get; set; }
        public bool IsShowBGC { get; set; }
        public bool IsBorderless { get; set; }
    }
}
