namespace CallaLio.Models
{
    /// <summary>
    /// Turns the phone's screen.
    /// </summary>
    public interface IOrientationService
    {
        void Landscape();
        void Portrait();
    }
}
