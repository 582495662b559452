namespace CallaLio.Views.CocossharpGameTable.POPUPPAGES
{
    /// <summary>
    /// Raised by a popup to pass a command (its name and values) to the page that opened it.
    /// </summary>
    public delegate void PopupCommandDelegate(params string[] command);
}
