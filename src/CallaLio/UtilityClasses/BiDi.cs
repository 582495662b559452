using Xamarin.Forms;

namespace CallaLio.UtilityClasses
{
    /// <summary>The app's shared styles for code-built views.</summary>
    public class BiDi
    {
        public static BiDi Instance { get; } = new BiDi();

        public ResourceDictionary Resources { get; } = new ResourceDictionary
        {
            { "back", new Style(typeof(Image)) { Setters = { new Setter { Property = Image.SourceProperty, Value = "back.png" }, new Setter { Property = VisualElement.WidthRequestProperty, Value = 30d } } } },
            { "warxHelp", new Style(typeof(Label)) { Setters = { new Setter { Property = Label.TextColorProperty, Value = Color.White }, new Setter { Property = Label.FontSizeProperty, Value = 16d } } } }
        };
    }
}
