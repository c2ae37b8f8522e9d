/*
 * Base class for a unit of work that is started asynchronously and awaited through an IAsyncResult
 * it creates itself. Begin stores that object in mAsyncResult and runs DoWork either on the
 * SynchronizationContext captured at construction or on a background thread. EndNoResult and End
 * later block on the same object and rethrow any exception stored on it, so Begin must come before
 * them. Subclasses override DoWork, the synchronous request methods and Cancel. The sequence id,
 * which a SequenceManager uses as its lookup key, is also stamped on each result.
 */
using System;
using System.Threading;
using FA.CommonUtil;
using FA.CommonUtil.Utility;

namespace FA.FrameCommon.SequenceManagement
{
    public abstract class Sequence : IDisposable
    {
        protected SynchronizationContext mSyncContext;
        protected IAsyncResult mAsyncResult;
        protected Guid mSequenceId;

        private bool mIsDisposed;
        private ISequenceManagement mSequenceManager;
        private bool mIsUseMainThread;

        public Sequence(ISequenceManagement sequenceManager)
        {
            this.mSequenceManager = sequenceManager;
            this.mSequenceId = Guid.NewGuid();
            this.mAsyncResult = null;
            this.mIsDisposed = false;
            // This captures the context of the constructing thread. It is null on threads that
            // have none, and then Begin always takes the background path even when isUseMainThread
            // is true.
            this.mSyncContext = SynchronizationContext.Current;
        }

        ~Sequence()
        {
            // Passing the current flag means only the first Dispose or finalizer run clears state;
            // any later call returns at once.
            this.Dispose(this.mIsDisposed);
        }

        public void Dispose()
        {
            this.Dispose(this.mIsDisposed);
        }

        protected virtual void Dispose(bool isDisposed)
        {
            if (isDisposed)
            {
                return;
            }

            // Dropping the result means End or EndNoResult can no longer be called on this
            // sequence after disposal.
            this.mAsyncResult = null;
            this.mIsDisposed = true;
        }

        /// <summary>
        /// Sequence識別ID
        /// </summary>
        public Guid SequenceId
        {
            get
            {
                return this.mSequenceId;
            }
        }

        /// <summary>
        /// Sequence管理クラス
        /// </summary>
        protected ISequenceManagement SequenceManager
        {
            get
            {
                return this.mSequenceManager;
            }
        }

        /// <summary>
        /// SequenceIdを更新する
        /// </summary>
        public void RefreshSequenceId()
        {
            // SequenceManager.RecycleSequence calls this so a pooled sequence gets a fresh id
            // before reuse.
            this.mSequenceId = Guid.NewGuid();
        }

        /// <summary>
        /// SequenceIdを指定した値に更新する
        /// </summary>
        public void UpdateSequenceId(Guid sequenceId)
        {
            this.mSequenceId = sequenceId;
        }

        /// <summary>
        /// AsyncResultの作成
        /// </summary>
        protected virtual IAsyncResult GenerateAsyncResult(AsyncCallback callback, object asyncState)
        {
            // The result records the id current at this moment. A later RefreshSequenceId or
            // UpdateSequenceId does not change it.
            this.mAsyncResult = new AsyncResult<object>(this.mSequenceId, callback, asyncState);
            return this.mAsyncResult;
        }

        public delegate void SequenceDelegate();

        /// <summary>
        /// シーケンス処理を開始し、AsyncResultを作成し返します
        /// </summary>
        public virtual IAsyncResult Begin(AsyncCallback callback, object asyncState, bool isUseMainThread = false)
        {
            this.mIsUseMainThread = isUseMainThread;

            // The result must exist before DoWork starts, because EndNoResult waits on
            // mAsyncResult, which may be called as soon as Begin returns.
            this.GenerateAsyncResult(callback, asyncState);

            // UIスレッドで処理させる場合
            if (this.mSyncContext != null && this.mIsUseMainThread)
            {
                // Post queues DoWork on the captured context and returns without waiting for it.
                this.mSyncContext.Post((unused) => this.DoWork(), null);
            }
            // バックグラウンドで処理する場合
            else
            {
                SequenceDelegate del = this.DoWork;
                // DoWork runs through the delegate's asynchronous invocation with no callback.
                // Completion is observed only through mAsyncResult.
                del.BeginInvoke(null, null);
            }

            return this.mAsyncResult;
        }

        /// <summary>
        /// キャンセル処理
        /// </summary>
        public virtual void Cancel()
        {
            //Noting to do
        }

        /// <summary>
        /// 処理の終了を待合せ、返戻値を返します
        /// </summary>
        public virtual void EndNoResult()
        {
            // The flag set by the most recent Begin decides how the wait is done. On the
            // main-thread path, the wait is handed to ThreadUtility.DoEvents instead of blocking
            // directly.
            if (this.mIsUseMainThread)
            {
                ThreadUtility.DoEvents(new Action(() => {
                    if (!this.mAsyncResult.IsCompleted)
                    {
                        this.mAsyncResult.AsyncWaitHandle.WaitOne();
                    }
                }));
            }
            else
            {
                if (!this.mAsyncResult.IsCompleted)
                {
                    this.mAsyncResult.AsyncWaitHandle.WaitOne();
                }
            }

            // The result is expected to derive from AsyncResult, which carries any exception
            // recorded by the work. That exception is rethrown here on the caller's thread.
            AsyncResult asyncResultEx = this.mAsyncResult as AsyncResult;

            if (asyncResultEx.Exception != null)
            {
                throw asyncResultEx.Exception;
            }
        }

        /// <summary>
        /// 処理の終了を待合せ、返戻値を返します
        /// </summary>
        public virtual object End()
        {
            this.EndNoResult();

            // Waits and rethrows through EndNoResult before reading the typed Result.
            return (this.mAsyncResult as AsyncResult<object>).Result;
        }

        /// <summary>
        /// 中間情報を通知します
        /// </summary>
        /// <param name="progressInfo">中間情報</param>
        public virtual void NotifyProgress(object progressInfo)
        {
            //Noting todo
        }

        /// <summary>
        /// 同期通信処理を行います
        /// </summary>
        public virtual void PerformSyncRequest()
        {
            //Noting to do
        }

        /// <summary>
        /// 同期通信処理を行います
        /// </summary>
        public virtual Object PerformSyncRequestWithResult()
        {
            // The default has no work to do and returns null.
            return null;
        }

        /// <summary>
        /// 非同期シーケンス処理を別スレッドで実行する
        /// </summary>
        public virtual void PerformAsyncSequenceThreadPool()
        {
            // スレッドプールからスレッドを調達して処理を実行する
            ThreadPool.QueueUserWorkItem(this.DoWorkInThreadPool);

        }

        /// <summary>
        /// スレッドプールにて処理を実行する
        /// </summary>
        protected virtual void DoWorkInThreadPool(object unused)
        {
            //Noting to do
        }

        

        /// <summary>
        /// シーケンスを実行
        /// </summary>
        protected virtual void DoWork()
        {
            //Noting to do
        }
    }
}
