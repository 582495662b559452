using Xamarin.Forms;

namespace CallaLio
{
    /// <summary>
    /// Sizes given in pixels of the 1080x1920 reference screen: setting one sets the element's
    /// HeightRequest or WidthRequest in device-independent units of this phone.
    /// </summary>
    public class BiDi
    {
        /// <summary>The app's shared styles for code-built views.</summary>
        public static BiDi Instance { get; } = new BiDi();

        public ResourceDictionary Resources { get; } = new ResourceDictionary
        {
            { "back", new Style(typeof(Image)) { Setters = { new Setter { Property = Image.SourceProperty, Value = "back.png" }, new Setter { Property = VisualElement.WidthRequestProperty, Value = 30d } } } },
            { "warxHelp", new Style(typeof(Label)) { Setters = { new Setter { Property = Label.TextColorProperty, Value = Color.White }, new Setter { Property = Label.FontSizeProperty, Value = 16d } } } }
        };

        public static readonly BindableProperty HeightProperty =
            BindableProperty.CreateAttached("Height", typeof(double), typeof(BiDi), -1d, propertyChanged: OnHeightChanged);

        public static readonly BindableProperty WidthProperty =
            BindableProperty.CreateAttached("Width", typeof(double), typeof(BiDi), -1d, propertyChanged: OnWidthChanged);

        public static readonly BindableProperty TranslationYProperty =
            BindableProperty.CreateAttached("TranslationY", typeof(double), typeof(BiDi), 0d,
                propertyChanged: (bindable, oldValue, newValue) => ((VisualElement)bindable).TranslationY = (double)newValue * App.DisplayScaleY / App.DSF);

        public static double GetHeight(BindableObject view) => (double)view.GetValue(HeightProperty);
        public static void SetHeight(BindableObject view, double value) => view.SetValue(HeightProperty, value);
        public static double GetWidth(BindableObject view) => (double)view.GetValue(WidthProperty);
        public static void SetWidth(BindableObject view, double value) => view.SetValue(WidthProperty, value);

        static void OnHeightChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is VisualElement element)
                element.HeightRequest = (double)newValue * App.DisplayScaleY / App.DSF;
        }

        static void OnWidthChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is VisualElement element)
                element.WidthRequest = (double)newValue * App.DisplayScaleX / App.DSF;
        }
    }
}
