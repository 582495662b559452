namespace CallaLio.Models
{
    public static class Constant
    {
        /// <summary>Keys of the values the app stores.</summary>
        public static class StoragePath
        {
            public const string PLAYERID = "PLAYERID";
            public const string PlayerToken = "PlayerToken";
            public const string EmptyString = "";
        }
    }
}
