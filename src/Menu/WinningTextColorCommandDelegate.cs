namespace CallaLio.Views.Menu
{
    /// <summary>The chosen winning-text colour, as hex.</summary>
    public delegate void WinningTextColorCommandDelegate(string color);
}
