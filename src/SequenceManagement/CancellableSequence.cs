/*
 * A Sequence whose async result is a CancellableAsyncResult<object>. Cancel returns at once and
 * runs the base Cancel and then the result's own Cancel on a thread-pool thread, swallowing any
 * exception. Any failure is therefore never seen by the caller or by
 * SequenceManager.CancelSequence.
 */
using System;
using System.Threading;
using FA.CommonUtil;

namespace FA.FrameCommon.SequenceManagement
{
    public abstract class CancellableSequence : Sequence
    {
        public CancellableSequence(ISequenceManagement sequenceManager) : base(sequenceManager)
        {
        }

        /// <summary>
        /// AsyncResultの作成
        /// </summary>
        protected override IAsyncResult GenerateAsyncResult(AsyncCallback callback, object asyncState)
        {
            this.mAsyncResult = new CancellableAsyncResult<object>(this.mSequenceId, callback, asyncState);
            return this.mAsyncResult;
        }

        /// <summary>
        /// キャンセル処理
        /// </summary>
        public override void Cancel()
        {
            ThreadPool.QueueUserWorkItem((unused) =>
            {
                try
                {
                    base.Cancel();
                    (this.mAsyncResult as CancellableAsyncResult).Cancel();
                } catch{ }
            });
        }

        /// <summary>
        /// 処理の終了を待合せ、返戻値を返します
        /// </summary>
        public override object End()
        {
            this.EndNoResult();

            // The same wait and rethrow as the base End, but the result is read through the
            // cancellable result type created in GenerateAsyncResult.
            return (this.mAsyncResult as CancellableAsyncResult<object>).Result;
        }

    }
}
