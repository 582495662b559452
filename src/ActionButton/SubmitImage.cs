using TouchEffect;
using Xamarin.Forms;

namespace CallaLio.Views.ActionButton
{
    /// <summary>
    /// An image button with a text over it: shows RegularSource and LabelText, and raises
    /// Completed (TouchView's) when a tap on it is over.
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
            BindableProperty.Create(nameof(LabelFontSize), typeof(double), typeof(SubmitImage), 14.0,
                propertyChanged: (b, o, n) => ((SubmitImage)b).label.FontSize = (double)n);

        readonly Image image = new Image { Aspect = Aspect.Fill };
        readonly Label label = new Label { TextColor = Color.White, HorizontalTextAlignment = TextAlignment.Center, VerticalTextAlignment = TextAlignment.Center, InputTransparent = true };

        public SubmitImage()
        {
            var grid = new Grid();
            grid.Children.Add(image);
            grid.Children.Add(label);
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

        public double LabelFontSize
        {
            get => (double)GetValue(LabelFontSizeProperty);
            set => SetValue(LabelFontSizeProperty, value);
        }
    }
}
