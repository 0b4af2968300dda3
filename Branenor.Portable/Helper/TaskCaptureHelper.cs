/*
 * Installs a process-wide handler that marks every unobserved task exception as observed, so the
 * runtime does not treat faulted, un-awaited tasks as unhandled. Each TaskCapture call adds
 * another subscription.
 */
using System;
using System.Threading.Tasks;

namespace Branenor.Portable.Helper
{
    public class TaskCaptureHelper
    {
        #region Public Methods

        public static void TaskCapture()
        {
            System.Threading.Tasks.TaskScheduler.UnobservedTaskException += new EventHandler<UnobservedTaskExceptionEventArgs>(TaskScheduler_UnobservedTaskException);
        }

        #endregion

        #region Private Methods
        static void TaskScheduler_UnobservedTaskException(object sender, UnobservedTaskExceptionEventArgs e)
        {
            e.SetObserved();
        }
        #endregion
    }
}
