using TouchEffect;
using Xamarin.Forms;

namespace CallaLio.Views.ActionButton
{
    /// <summary>
    /// An image button with a caption: tapping it raises Completed with its CommandParameter.
    /// </summary>
    public class SubmitImage : TouchView
    {
        public static readonly BindableProperty RegularSourceProperty =
            BindableProperty.Create(nameof(RegularSource), typeof(ImageSource), typeof(SubmitImage), null,
                propertyChanged: (b, o, n) => ((SubmitImage)b).Image.Source = (ImageSource)n);

        public static readonly BindableProperty LabelTextProperty =
            BindableProperty.Create(nameof(LabelText), typeof(string), typeof(SubmitImage), null,
                propertyChanged: (b, o, n) => ((SubmitImage)b).Label.Text = (string)n);

        public static readonly BindableProperty LabelFontSizeProperty =
            BindableProperty.Create(nameof(LabelFontSize), typeof(string), typeof(SubmitImage), null,
                propertyChanged: (b, o, n) =>
                {
                    if (double.TryParse((string)n, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out double size))
                        ((SubmitImage)b).Label.FontSize = size;
                });

        public Image Image { get; } = new Image { Aspect = Aspect.Fill };

        public Label Label { get; } = new Label { TextColor = Color.White, HorizontalTextAlignment = TextAlignment.Center, VerticalTextAlignment = TextAlignment.Center };

        public SubmitImage()
        {
            var grid = new Grid();
            grid.Children.Add(Image);
            grid.Children.Add(Label);
            Content = grid;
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

        public string LabelFontSize
        {
            get => (string)GetValue(LabelFontSizeProperty);
            set => SetValue(LabelFontSizeProperty, value);
        }
    }
}
