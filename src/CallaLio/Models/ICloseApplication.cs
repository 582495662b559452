namespace CallaLio.Models
{
    /// <summary>
    /// The phone's way to end the app (logout, update, maintenance).
    /// </summary>
    public interface ICloseApplication
    {
        void closeApplication();
    }
}
