namespace CallaLio.Views.Menu
{
    /// <summary>A career menu choice: the game key of the chosen variant.</summary>
    public delegate void CareerMenuDelegate(string key);
}
