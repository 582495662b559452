namespace CallaLio.Models
{
    /// <summary>The phone's location service, asked through DependencyService.</summary>
    public interface IGPSPermission
    {
        bool IsLocationEnabled();
        void EnableGPS();
    }
}
