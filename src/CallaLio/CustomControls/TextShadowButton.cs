using Xamarin.Forms;

namespace CallaLio.CustomControls
{
    /// <summary>
    /// A caption label drawn with a text shadow (a popup's header); styled as a Label.
    /// </summary>
    public class TextShadowButton : Label
    {
        public static readonly BindableProperty TextShadowColorProperty =
            BindableProperty.Create(nameof(TextShadowColor), typeof(Color), typeof(TextShadowButton), Color.Black);

        public Color TextShadowColor
        {
            get { return (Color)GetValue(TextShadowColorProperty); }
            set { SetValue(TextShadowColorProperty, value); }
        }
    }
}
