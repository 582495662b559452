using TouchEffect;
using Xamarin.Forms;

namespace CallaLio.Views.ActionButton
{
    /// <summary>
    /// An image button with a label over it: a tap scales it to PressedScale and back, then
    /// raises Completed.
    /// </summary>
    public class SubmitImage : TouchView
    {
        public static readonly BindableProperty RegularSourceProperty =
            BindableProperty.Create(nameof(RegularSource), typeof(ImageSource), typeof(SubmitImage), null,
                propertyChanged: (b, o, n) => ((SubmitImage)b).image.Source = (ImageSource)n);

        public static readonly BindableProperty LabelTextProperty =
            BindableProperty.Create(nameof(LabelText), typeof(string), typeof(SubmitImage), null,
                propertyChanged: (b, o, n) => ((SubmitImage)b).label.Text = (string)n);

        public static readonly BindableProperty LabelFontSizeProperty =
            BindableProperty.Create(nameof(LabelFontSize), typeof(string), typeof(SubmitImage), null,
                propertyChanged: (b, o, n) =>
                {
                    if (double.TryParse((string)n, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out double size))
                        ((SubmitImage)b).label.FontSize = size;
                });

        readonly Image image = new Image { Aspect = Aspect.Fill };
        readonly Label label = new Label { TextColor = Color.White, HorizontalTextAlignment = TextAlignment.Center, VerticalTextAlignment = TextAlignment.Center };

        public ImageSource RegularSource
        {
            get => (ImageSource)GetValue(RegularSourceProperty);
            set => SetValue(RegularSourceProperty, value);
        }

        public string LabelText
        {
            get => (string)GetValue(LabelTextProperty);
            set => SetValue(LabelTextProperty, value);
        }

        public string LabelFontSize
        {
            get => (string)GetValue(LabelFontSizeProperty);
            set => SetValue(LabelFontSizeProperty, value);
        }

        public SubmitImage()
        {
            Content = new Grid { Children = { image, label } };
            Completed += (sender, args) =>
            {
                this.ScaleTo(PressedScale, 50).ContinueWith(t => Device.BeginInvokeOnMainThread(() => this.ScaleTo(RegularScale, 50)));
            };
        }
    }
}
