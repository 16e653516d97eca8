using System;
using System.Runtime.ExceptionServices;
using System.Threading.Tasks;

namespace EVVETIA.Objects.Helpers
{
    /// <summary>
    /// Lets synchronous callers wait for work that was started with Task.Run.
    /// </summary>
    public static class TaskHelper
    {
        /// <summary>
        /// Blocks until the task ends. A failure of the task is logged; it is rethrown unless
        /// suppressErrors is set, in which case the caller simply carries on with whatever result
        /// the task left behind (null for the web calls). APIHelper sets suppressErrors for calls
        /// made without a practice subdomain, i.e. before a practice is signed in.
        /// </summary>
        public static void RunTaskSynchronously(Task task, bool suppressErrors = false)
        {
            if (task == null)
            {
                return;
            }

            try
            {
                task.Wait();
            }
            catch (AggregateException ex)
            {
                Exception inner = ex.Flatten().InnerException ?? ex;
                Logger.LogException(inner);

                if (!suppressErrors)
                {
                    ExceptionDispatchInfo.Capture(inner).Throw();
                }
            }
        }
    }
}
