using System;
using System.Threading.Tasks;

namespace CallaLio.Models.CommanModels
{
    /// <summary>Loads the items from a start index onward.</summary>
    public class LoadMoreCommand
    {
        readonly Func<int, Task> load;

        public LoadMoreCommand(Func<int, Task> load) { this.load = load; }

        public Task Execute(int startIndex) => load(startIndex);
    }
}
