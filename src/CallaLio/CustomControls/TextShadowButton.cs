using Xamarin.Forms;

namespace CallaLio.CustomControls
{
    /// <summary>A popup's title: a Label whose text the phone's renderer draws with a shadow.</summary>
    public class TextShadowButton : Label
    {
        public static readonly BindableProperty TextShadowColorProperty =
            BindableProperty.Create(nameof(TextShadowColor), typeof(Color), typeof(TextShadowButton), Color.Black);

        public Color TextShadowColor
        {
            get => (Color)GetValue(TextShadowColorProperty);
            set => SetValue(TextShadowColorProperty, value);
        }
    }
}
