namespace CallaLio.Models
{
    /// <summary>
    /// Image names shared by the game tables.
    /// </summary>
    public static class GameTableCard
    {
        public const string BLANKIMAGE = "blank.png";
        public const string HIGHTLIGHT = "cardhighlight.png";
        public const string DNTHIGHTLIGHT = "blank.png";
    }
}
