namespace CallaLio.Models
{
    /// <summary>
    /// The action panel a table shows under the player's seat.
    /// </summary>
    public enum GameActionPanel
    {
        HIDEPANEL,
        IAMBACKPANEL
    }
}
