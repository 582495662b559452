namespace CallaLio.Views.Rummy.RummyTable
{
    /// <summary>
    /// What a seat of the table shows.
    /// </summary>
    public enum PlayerState
    {
        HIDE,
        EMPTY,
        RESERVED,
        SEATED
    }
}
