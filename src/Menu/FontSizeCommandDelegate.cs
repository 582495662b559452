namespace CallaLio.Views.Menu
{
    /// <summary>The chosen chat font size: "Small", "Medium" or "Large".</summary>
    public delegate void FontSizeCommandDelegate(string size);
}
