using TouchEffect;
using Xamarin.Forms;

namespace CallaLio.Views.ActionButton
{
    /// <summary>
    /// An image button with an optional label over it. A tap scales it to PressedScale and back,
    /// then raises Completed (without waiting for the animation). Completed takes handlers of
    /// shape (VisualElement, TouchCompletedEventArgs) as well as (object, EventArgs).
    /// </summary>
    public class SubmitImage : TouchView
    {
        public static readonly BindableProperty RegularSourceProperty =
            BindableProperty.Create(nameof(RegularSource), typeof(ImageSource), typeof(SubmitImage), null,
                propertyChanged: (bindable, oldValue, newValue) => ((SubmitImage)bindable).image.Source = (ImageSource)newValue);

        public static readonly BindableProperty LabelTextProperty =
            BindableProperty.Create(nameof(LabelText), typeof(string), typeof(SubmitImage), null,
                propertyChanged: (bindable, oldValue, newValue) => ((SubmitImage)bindable).Label.Text = (string)newValue);

        public static readonly BindableProperty LabelFontSizeProperty =
            BindableProperty.Create(nameof(LabelFontSize), typeof(string), typeof(SubmitImage), null,
                propertyChanged: (bindable, oldValue, newValue) =>
                {
                    if (double.TryParse((string)newValue, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out double size))
                        ((SubmitImage)bindable).Label.FontSize = size;
                });

        readonly Image image = new Image { Aspect = Aspect.AspectFit };

        /// <summary>The text over the image.</summary>
        public Label Label { get; } = new Label { HorizontalTextAlignment = TextAlignment.Center, VerticalTextAlignment = TextAlignment.Center, TextColor = Color.White };

        public SubmitImage()
        {
            Content = new Grid { Children = { image, Label } };
            // Registered first, so the press pulse starts before the page's handlers run.
            Completed += (sender, args) => Pulse();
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

        async void Pulse()
        {
            try
            {
                await this.ScaleTo(PressedScale, 100);
                await this.ScaleTo(RegularScale, 100);
            }
            catch (System.Exception ex)
            {
                UtilityClasses.ModCommon.TraceLog("Error SubmitImage-Pulse " + ex.Message);
            }
        }
    }
}
