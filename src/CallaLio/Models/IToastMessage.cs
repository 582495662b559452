namespace CallaLio.Models
{
    /// <summary>
    /// The phone's toast.
    /// </summary>
    public interface IToastMessage
    {
        void Show(string message, bool isLong, bool isBottom);
    }
}
