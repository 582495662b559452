using Xamarin.Forms;

namespace CallaLio.NativeControls
{
    /// <summary>An Entry whose look the phone's renderer chooses from these flags.</summary>
    public class NativeEntry : Entry
    {
        public static readonly BindableProperty IsCustomtPasswordProperty =
            BindableProperty.Create(nameof(IsCustomtPassword), typeof(bool), typeof(NativeEntry), false);

        public static readonly BindableProperty IsLoginPassBGProperty =
            BindableProperty.Create(nameof(IsLoginPassBG), typeof(bool), typeof(NativeEntry), false);

        public bool IsCustomtPassword
        {
            get => (bool)GetValue(IsCustomtPasswordProperty);
            set => SetValue(IsCustomtPasswordProperty, value);
        }

        public bool IsLoginPassBG
        {
            get => (bool)GetValue(IsLoginPassBGProperty);
            set => SetValue(IsLoginPassBGProperty, value);
        }
    }
}
