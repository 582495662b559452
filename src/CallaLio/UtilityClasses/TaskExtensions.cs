using System;
using System.Threading.Tasks;

namespace CallaLio.UtilityClasses
{
    public static class TaskExtensions
    {
        /// <summary>Runs the task without waiting for it; a failure goes to onError.</summary>
        public static async void FireAndForgetSafeAsync(this Task task, Action<Exception> onError = null)
        {
            try
            {
                await task;
            }
            catch (Exception ex)
            {
                onError?.Invoke(ex);
            }
        }
    }
}
