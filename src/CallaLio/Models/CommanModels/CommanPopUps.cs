using System.Collections;

namespace CallaLio.Models.CommanModels
{
    /// <summary>A list shown in a popup, and how to load more of it.</summary>
    public class CommanPopUps
    {
        public IList AccountStatusDataList { get; set; }
        public LoadMoreCommand OnLoadMore { get; set; }
    }
}
