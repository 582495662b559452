using System.Globalization;
using TouchEffect;
using Xamarin.Forms;

namespace CallaLio.Views.ActionButton
{
    /// <summary>
    /// An image button with a caption on it, built on TouchEffect: a tap raises Completed.
    /// </summary>
    public class SubmitImage : TouchView
    {
        public static readonly BindableProperty RegularSourceProperty =
            BindableProperty.Create(nameof(RegularSource), typeof(ImageSource), typeof(SubmitImage), null,
                propertyChanged: (bindable, oldValue, newValue) => ((SubmitImage)bindable).Image.Source = (ImageSource)newValue);

        public static readonly BindableProperty LabelTextProperty =
            BindableProperty.Create(nameof(LabelText), typeof(string), typeof(SubmitImage), string.Empty,
                propertyChanged: (bindable, oldValue, newValue) => ((SubmitImage)bindable).Label.Text = (string)newValue);

        /// <summary>The caption's font size, given as text ("15") as the pages set it.</summary>
        public static readonly BindableProperty LabelFontSizeProperty =
            BindableProperty.Create(nameof(LabelFontSize), typeof(string), typeof(SubmitImage), string.Empty,
                propertyChanged: (bindable, oldValue, newValue) =>
                {
                    if (double.TryParse((string)newValue, NumberStyles.Float, CultureInfo.InvariantCulture, out double size))
                        ((SubmitImage)bindable).Label.FontSize = size;
                });

        public readonly Image Image = new Image { Aspect = Aspect.Fill };
        public readonly Label Label = new Label { TextColor = Color.White, HorizontalTextAlignment = TextAlignment.Center, VerticalTextAlignment = TextAlignment.Center };

        public SubmitImage()
        {
            Content = new Grid { Children = { Image, Label } };
        }

        public ImageSource RegularSource
        {
            get { return (ImageSource)GetValue(RegularSourceProperty); }
            set { SetValue(RegularSourceProperty, value); }
        }

        public string LabelText
        {
            get { return (string)GetValue(LabelTextProperty); }
            set { SetValue(LabelTextProperty, value); }
        }

        public string LabelFontSize
        {
            get { return (string)GetValue(LabelFontSizeProperty); }
            set { SetValue(LabelFontSizeProperty, value); }
        }
    }
}
