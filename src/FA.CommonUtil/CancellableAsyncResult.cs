using System;

namespace FA.CommonUtil
{
    /// <summary>
    /// Async result whose work can be cancelled while it runs.
    /// </summary>
    public class CancellableAsyncResult : AsyncResult
    {
        private volatile bool mIsCancelled;

        public CancellableAsyncResult(Guid sequenceId, AsyncCallback callback, object state)
            : base(sequenceId, callback, state)
        {
        }

        /// <summary>
        /// Whether Cancel was called, so that the work can stop early.
        /// </summary>
        public bool IsCancelled
        {
            get
            {
                return this.mIsCancelled;
            }
        }

        /// <summary>
        /// Completes a result that still runs with an AsyncOperationCancelledException.
        /// </summary>
        public void Cancel()
        {
            this.mIsCancelled = true;
            this.SetAsCompleted(new AsyncOperationCancelledException("Operation has been cancelled."));
        }
    }
}
