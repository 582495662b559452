namespace CallaLio.Models
{
    /// <summary>
    /// One poker ring table of the game lobby: what its row and tile show, and what opening it
    /// checks (password, GPS, verification).
    /// </summary>
    public class RingGameTable : Table
    {
        public bool IsBadBeatJackpot { get; set; }
        public bool IsAnonymous { get; set; }
        public bool IsRITTable { get; set; }
        public bool IsFast { get; set; }
        public bool IsTourbo { get; set; }
        public bool IsBombPot { get; set; }

        // Row and tile sizes in design pixels, scaled by DSFValueConverter.
        public float GLListR1Height { get; set; } = 75;
        public float GLListR2Height { get; set; } = 55;
        public float GLTViewRHeight { get; set; } = 120;
        public float LTViewImgWidth { get; set; } = 500;
        public float LTViewImgHeight { get; set; } = 240;
        public float GTInfoImgWidth { get; set; } = 36;
        public float GTInfoImgHeight { get; set; } = 36;
        public float GTypeImgWidth { get; set; } = 90;
        public float GTypeImgHeight { get; set; } = 90;
    }
}
