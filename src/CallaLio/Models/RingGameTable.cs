namespace CallaLio.Models
{
    /// <summary>
    /// One poker ring table of the game lobby: what its row and tile show, and what opening it
    /// checks (password, GPS, verification).
    /// </summary>
    public class RingGameTable
    {
        public string tableid { get; set; }
        public string TableName { get; set; }
        public string ColorCode { get; set; }
        public string GameID { get; set; }
        public double Blinds { get; set; }
        public string MinMax { get; set; }
        public double Max_Limit { get; set; }
        public int Maxplayers { get; set; }
        public int AvlPlayers { get; set; }
        public string TotalPlayers { get; set; }
        public int WaitingPlrs { get; set; }
        public bool IsBadBeatJackpot { get; set; }
        public bool IsPassword { get; set; }
        public string Password { get; set; }
        public bool IsAnonymous { get; set; }
        public bool IsRITTable { get; set; }
        public bool IsFast { get; set; }
        public bool IsTourbo { get; set; }
        public bool IsBombPot { get; set; }
        public bool IsGPSEnable { get; set; }
        public bool IS_VERIFY_POP { get; set; }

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
