using System.Threading.Tasks;

namespace CallaLio.Views.CocossharpGameTable.POPUPPAGES
{
    /// <summary>
    /// Raised by a popup when it closes. A Task, so that async handlers can subscribe.
    /// </summary>
    public delegate Task PopupCloseDelegate();
}
