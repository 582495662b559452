using System.Threading.Tasks;

namespace CallaLio.Views.CocossharpGameTable.POPUPPAGES
{
    /// <summary>
    /// Raised by a popup when it closes.
    /// </summary>
    public delegate void PopupCloseDelegate();
}
