using System;
using System.Threading.Tasks;

namespace PelteRix.Extensions {
    public static class TaskExtensions {
        /// <summary>
        /// This method used to call an asynchronous task and forget about returning result.
        /// Any exception's occured will be catch by specified delegate.
        /// </summary>
        /// <param name="task">Task.</param>
        /// <param name="returnToCallingContext">true to attempt marshaling the continuation back to the 
        /// original SynchronizationContext or TaskScheduler; false otherwise.</param>
        /// <param name="onException">on exception delegate handler.</param>
        public static async void SafeFireAndForget(this Task task, bool returnToCallingContext, Action<Exception> onException = null) {
            // The filter catches only when a handler is given. Otherwise the exception escapes
            // this async void method and is raised on the captured context or the thread pool.
            try {
                await task.ConfigureAwait(returnToCallingContext);
            } catch (Exception ex) when (onException != null) {
                onException(ex);
            }
        }
    }
}
