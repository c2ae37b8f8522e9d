using System;

namespace FA.CommonUtil
{
    /// <summary>
    /// Async result that carries the value the work produced.
    /// </summary>
    public class AsyncResult<T> : AsyncResult
    {
        private T mResult;

        public AsyncResult(Guid sequenceId, AsyncCallback callback, object state)
            : base(sequenceId, callback, state)
        {
        }

        /// <summary>
        /// The value the work completed with.
        /// </summary>
        public T Result
        {
            get
            {
                return this.mResult;
            }
        }

        /// <summary>
        /// Completes the work with its value. A second completion is ignored.
        /// </summary>
        public void SetAsCompleted(T result)
        {
            this.Complete(null, () => this.mResult = result);
        }
    }
}
