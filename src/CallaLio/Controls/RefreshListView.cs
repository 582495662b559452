using System.Linq;
using Xamarin.Forms;

namespace CallaLio.Controls
{
    /// <summary>A ListView that tells how many items it lists.</summary>
    public class RefreshListView : ListView
    {
        public int TotalItemCount() => ItemsSource?.Cast<object>().Count() ?? 0;
    }
}
