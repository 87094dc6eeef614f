using System;
using System.Threading.Tasks;

namespace Presentation.Utils
{
    public static class TaskExtensions
    {
        /// <summary>Waits for the task, throwing a TimeoutException when it has not ended within the time.</summary>
        public static async Task TimeoutAfter(this Task task, int milliseconds)
        {
            if (await Task.WhenAny(task, Task.Delay(milliseconds)) != task)
                throw new TimeoutException();
            await task;
        }
    }
}
