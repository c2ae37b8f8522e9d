using System;
using System.Threading;

namespace FA.CommonUtil
{
    /// <summary>
    /// Result of a sequence's asynchronous work. The work completes it once, with or without an
    /// exception; waiters and the callback are told then.
    /// </summary>
    public class AsyncResult : IAsyncResult
    {
        private readonly Guid mSequenceId;
        private readonly AsyncCallback mCallback;
        private readonly object mAsyncState;
        private readonly ManualResetEvent mWaitHandle;
        private int mCompletionStarted;
        private volatile bool mIsCompleted;
        private Exception mException;

        public AsyncResult(Guid sequenceId, AsyncCallback callback, object state)
        {
            this.mSequenceId = sequenceId;
            this.mCallback = callback;
            this.mAsyncState = state;
            this.mWaitHandle = new ManualResetEvent(false);
        }

        /// <summary>
        /// The exception the work failed with; null when it succeeded or still runs.
        /// </summary>
        public Exception Exception
        {
            get
            {
                return this.mException;
            }
        }

        /// <summary>
        /// Whether the work has completed.
        /// </summary>
        public bool IsCompleted
        {
            get
            {
                return this.mIsCompleted;
            }
        }

        /// <summary>
        /// Set when the work completes.
        /// </summary>
        public WaitHandle AsyncWaitHandle
        {
            get
            {
                return this.mWaitHandle;
            }
        }

        /// <summary>
        /// The state given to Begin.
        /// </summary>
        public object AsyncState
        {
            get
            {
                return this.mAsyncState;
            }
        }

        /// <summary>
        /// Always false: the work completes on another call than Begin.
        /// </summary>
        public bool CompletedSynchronously
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Completes the work; exception is null when it succeeded. A second completion is ignored.
        /// </summary>
        public void SetAsCompleted(Exception exception)
        {
            this.Complete(exception, null);
        }

        /// <summary>
        /// Runs recordResult, records the exception, marks the result completed, signals the wait
        /// handle and calls the callback, unless the result was completed before.
        /// </summary>
        protected void Complete(Exception exception, Action recordResult)
        {
            if (Interlocked.Exchange(ref this.mCompletionStarted, 1) != 0)
            {
                return;
            }

            if (recordResult != null)
            {
                recordResult();
            }

            this.mException = exception;
            this.mIsCompleted = true;
            this.mWaitHandle.Set();

            if (this.mCallback != null)
            {
                this.mCallback(this);
            }
        }
    }
}
