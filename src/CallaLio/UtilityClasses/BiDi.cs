/*
 * Declares attached properties that let XAML give a view its size or offset in design pixels, and
 * holds a shared resource dictionary for views built in code. In their change callbacks, Height,
 * Width and TranslationY multiply the value by App.DisplayScaleY or App.DisplayScaleX, divide it
 * by App.DSF and write the result to the view's own property. Margin and RowHeight copy their
 * value across unscaled.
 */
using Xamarin.Forms;

namespace CallaLio.UtilityClasses
{
    /// <summary>
    /// Attached sizes in pixels of the 1080x1920 reference screen, scaled to the device: Height
    /// and Width set HeightRequest and WidthRequest; Margin sets the view's margin and RowHeight
    /// a row's height (right-to-left layouts would mirror them).
    /// </summary>
    public class BiDi
    {
        /// <summary>The app's shared styles for code-built views.</summary>
        public static BiDi Instance { get; } = new BiDi();

        /// <summary>
        /// Holds two styles, keyed "back" and "warxHelp", that code looks up by key.
        /// </summary>
        public ResourceDictionary Resources { get; } = new ResourceDictionary
        {
            { "back", new Style(typeof(Image)) { Setters = { new Setter { Property = Image.SourceProperty, Value = "back.png" }, new Setter { Property = VisualElement.WidthRequestProperty, Value = 30d } } } },
            { "warxHelp", new Style(typeof(Label)) { Setters = { new Setter { Property = Label.TextColorProperty, Value = Color.White }, new Setter { Property = Label.FontSizeProperty, Value = 16d } } } }
        };

        /// <summary>
        /// The default of -1 never reaches HeightRequest, because the callback runs only when the
        /// value changes. The callback casts the target to VisualElement, so attaching this
        /// property to anything else throws.
        /// </summary>
        public static readonly BindableProperty HeightProperty =
            BindableProperty.CreateAttached("Height", typeof(double), typeof(BiDi), -1d,
                propertyChanged: (b, o, n) => ((VisualElement)b).HeightRequest = (double)n * App.DisplayScaleY / App.DSF);

        public static readonly BindableProperty WidthProperty =
            BindableProperty.CreateAttached("Width", typeof(double), typeof(BiDi), -1d,
                propertyChanged: (b, o, n) => ((VisualElement)b).WidthRequest = (double)n * App.DisplayScaleX / App.DSF);

        public static readonly BindableProperty TranslationYProperty =
            BindableProperty.CreateAttached("TranslationY", typeof(double), typeof(BiDi), 0d,
                propertyChanged: (b, o, n) => ((VisualElement)b).TranslationY = (double)n * App.DisplayScaleY / App.DSF);

        public static double GetHeight(BindableObject view) => (double)view.GetValue(HeightProperty);
        public static void SetHeight(BindableObject view, double value) => view.SetValue(HeightProperty, value);
        public static double GetWidth(BindableObject view) => (double)view.GetValue(WidthProperty);
        public static void SetWidth(BindableObject view, double value) => view.SetValue(WidthProperty, value);

        public static readonly BindableProperty MarginProperty =
            BindableProperty.CreateAttached("Margin", typeof(Thickness), typeof(BiDi), default(Thickness),
                propertyChanged: (b, o, n) => ((View)b).Margin = (Thickness)n);

        /// <summary>
        /// Meaningful only on a RowDefinition. The value becomes the row's Height exactly as given.
        /// </summary>
        public static readonly BindableProperty RowHeightProperty =
            BindableProperty.CreateAttached("RowHeight", typeof(GridLength), typeof(BiDi), GridLength.Star,
                propertyChanged: (b, o, n) => ((RowDefinition)b).Height = (GridLength)n);
    }
}
