/*
 * Holds one header label paired with a string value, both freely settable.
 */
namespace CallaLio.Views.CocossharpGameTable.POPUPPAGES
{
    public class TourneyListClass
    {
        public string HeaderName { get; set; }
        public string Value { get; set; }
    }

    
}
