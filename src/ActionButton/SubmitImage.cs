using TouchEffect;
using Xamarin.Forms;

namespace CallaLio.Views.ActionButton
{
    /// <summary>A button drawn as an image with a text on it; a tap raises Completed with CommandParameter.</summary>
    public class SubmitImage : TouchView
    {
        public static readonly BindableProperty RegularSourceProperty =
            BindableProperty.Create(nameof(RegularSource), typeof(ImageSource), typeof(SubmitImage), null, propertyChanged: (b, o, n) => ((SubmitImage)b).image.Source = (ImageSource)n);

        public static readonly BindableProperty LabelTextProperty =
            BindableProperty.Create(nameof(LabelText), typeof(string), typeof(SubmitImage), null, propertyChanged: (b, o, n) => ((SubmitImage)b).label.Text = (string)n);

        public static readonly BindableProperty LabelFontSizeProperty =
            BindableProperty.Create(nameof(LabelFontSize), typeof(double), typeof(SubmitImage), 14d, propertyChanged: (b, o, n) => ((SubmitImage)b).label.FontSize = (double)n);

        readonly Image image = new Image { Aspect = Aspect.Fill };
        readonly Label label = new Label { TextColor = Color.White, HorizontalTextAlignment = TextAlignment.Center, VerticalTextAlignment = TextAlignment.Center, FontSize = 14 };

        public SubmitImage()
        {
            Content = new Grid { Children = { image, label } };
        }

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

        public double LabelFontSize
        {
            get => (double)GetValue(LabelFontSizeProperty);
            set => SetValue(LabelFontSizeProperty, value);
        }
    }
}
