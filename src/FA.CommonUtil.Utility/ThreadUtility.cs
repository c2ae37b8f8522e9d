using System;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;

namespace FA.CommonUtil.Utility
{
    /// <summary>
    /// Helpers for work that must not block the UI thread's messages.
    /// </summary>
    public static class ThreadUtility
    {
        /// <summary>
        /// Runs the action on another thread and keeps the calling thread's window messages flowing
        /// until it returns, so that work posted to this thread runs meanwhile. An exception of the
        /// action is thrown again here.
        /// </summary>
        public static void DoEvents(Action action)
        {
            ExceptionDispatchInfo error = null;
            Thread worker = new Thread(() =>
            {
                try
                {
                    action();
                }
                catch (Exception ex)
                {
                    error = ExceptionDispatchInfo.Capture(ex);
                }
            });
            worker.IsBackground = true;
            worker.Start();

            while (!worker.Join(10))
            {
                Application.DoEvents();
            }

            if (error != null)
            {
                error.Throw();
            }
        }
    }
}
