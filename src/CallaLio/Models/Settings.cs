namespace CallaLio.Models
{
    public static class Settings
    {
        /// <summary>Seconds a server request may take.</summary>
        public static int serverTimeOut = 30;
    }
}
