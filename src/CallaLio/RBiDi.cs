/*
 * Defines attached properties that take rummy-table design values and write the scaled result into
 * the view's own size, translation or margin whenever they change. The Get and Set pairs let XAML
 * and code attach them. The scale factors are read at the moment of each change, so a value set
 * earlier is not rescaled if App.DRummyScaleX or DRummyScaleY changes afterwards.
 */
using Xamarin.Forms;

namespace CallaLio
{
    /// <summary>
    /// Sizes given for the rummy table's design screen, scaled to this phone: setting one sets the
    /// view's own value times App.DRummyScaleX (widths, left/right) or App.DRummyScaleY (heights).
    /// </summary>
    public static class RBiDi
    {
        /// <summary>
        /// The default of -1 never reaches HeightRequest, because the callback runs only when the
        /// value changes. Setting 40 with a Y scale of 1.5 gives a HeightRequest of 60.
        /// </summary>
        public static readonly BindableProperty HeightProperty = BindableProperty.CreateAttached("Height", typeof(double), typeof(RBiDi), -1.0,
            propertyChanged: (b, o, n) => ((VisualElement)b).HeightRequest = (double)n * App.DRummyScaleY);

        public static readonly BindableProperty WidthProperty = BindableProperty.CreateAttached("Width", typeof(double), typeof(RBiDi), -1.0,
            propertyChanged: (b, o, n) => ((VisualElement)b).WidthRequest = (double)n * App.DRummyScaleX);

        public static readonly BindableProperty TranslationXProperty = BindableProperty.CreateAttached("TranslationX", typeof(double), typeof(RBiDi), 0.0,
            propertyChanged: (b, o, n) => ((VisualElement)b).TranslationX = (double)n * App.DRummyScaleX);

        /// <summary>
        /// Left and right scale by the X factor, and top and bottom by the Y factor. A design
        /// margin of (10,20,10,20) with scales 2 and 1.5 becomes (20,30,20,30).
        /// </summary>
        public static readonly BindableProperty MarginProperty = BindableProperty.CreateAttached("Margin", typeof(Thickness), typeof(RBiDi), default(Thickness),
            propertyChanged: (b, o, n) =>
            {
                var t = (Thickness)n;
                ((View)b).Margin = new Thickness(t.Left * App.DRummyScaleX, t.Top * App.DRummyScaleY, t.Right * App.DRummyScaleX, t.Bottom * App.DRummyScaleY);
            });

        /// <summary>
        /// The getters return the design value stored on the attached property, not the scaled
        /// value written to the view.
        /// </summary>
        public static double GetHeight(BindableObject view) => (double)view.GetValue(HeightProperty);
        public static void SetHeight(BindableObject view, double value) => view.SetValue(HeightProperty, value);
        public static double GetWidth(BindableObject view) => (double)view.GetValue(WidthProperty);
        public static void SetWidth(BindableObject view, double value) => view.SetValue(WidthProperty, value);
        public static double GetTranslationX(BindableObject view) => (double)view.GetValue(TranslationXProperty);
        public static void SetTranslationX(BindableObject view, double value) => view.SetValue(TranslationXProperty, value);
        public static Thickness GetMargin(BindableObject view) => (Thickness)view.GetValue(MarginProperty);
        public static void SetMargin(BindableObject view, Thickness value) => view.SetValue(MarginProperty, value);
    }
}
