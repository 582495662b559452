namespace CallaLio.Views.Rummy.RummyTable
{
    /// <summary>
    /// The rummy variants, by the GameID the lobby gives a table.
    /// </summary>
    public enum GameType
    {
        Points = 12,
        Deals = 15,
        Pools = 16,
        Multideal = 17
    }
}
