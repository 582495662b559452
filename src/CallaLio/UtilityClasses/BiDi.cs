using Xamarin.Forms;

namespace CallaLio.UtilityClasses
{
    /// <summary>
    /// Attached sizes in pixels of the 1080x1920 reference screen, scaled to the device: Height
    /// and Width set HeightRequest and WidthRequest; Margin sets the view's margin and RowHeight
    /// a row's height (right-to-left layouts would mirror them).
    /// </summary>
    public static class BiDi
    {
        public static readonly BindableProperty HeightProperty =
            BindableProperty.CreateAttached("Height", typeof(double), typeof(BiDi), -1d,
                propertyChanged: (b, o, n) => ((VisualElement)b).HeightRequest = (double)n * App.DisplayScaleY / App.DSF);

        public static readonly BindableProperty WidthProperty =
            BindableProperty.CreateAttached("Width", typeof(double), typeof(BiDi), -1d,
                propertyChanged: (b, o, n) => ((VisualElement)b).WidthRequest = (double)n * App.DisplayScaleX / App.DSF);

        public static readonly BindableProperty MarginProperty =
            BindableProperty.CreateAttached("Margin", typeof(Thickness), typeof(BiDi), default(Thickness),
                propertyChanged: (b, o, n) => ((View)b).Margin = (Thickness)n);

        public static readonly BindableProperty RowHeightProperty =
            BindableProperty.CreateAttached("RowHeight", typeof(GridLength), typeof(BiDi), GridLength.Star,
                propertyChanged: (b, o, n) => ((RowDefinition)b).Height = (GridLength)n);
    }
}
