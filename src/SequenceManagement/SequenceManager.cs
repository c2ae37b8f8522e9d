/*
 * Keeps live sequences in an id-keyed table and reusable ones in a separate pool, each guarded by
 * locking its own collection. Every public operation looks its sequence up by id and throws
 * SequenceNotFoundException when the id is not registered. The exceptions are RemoveSequence and
 * NotifyProgress, which swallow that error, and CancelSequence, which turns it into a cancel
 * failure. EndSequence, EndSequenceWithResult and PerformAsyncSequenceThreadPool remove the id
 * once they finish, so the usual order is to save, begin, then end.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Logging;
using FA.CommonUtil;

namespace FA.FrameCommon.SequenceManagement
{
    public abstract class SequenceManager : ISequenceManagement
    {
        private readonly string CLASS_NAME = typeof(SequenceManager).FullName;

        /// <summary>
        /// シーケンス保持用のテーブル
        /// </summary>
        private Dictionary<Guid, Sequence> mSequenceDictionary;

        /// <summary>
        /// Sequences held for reuse. This list is separate from the id table and is matched by
        /// exact runtime type.
        /// </summary>
        private List<Sequence> mSequencePool;

        public SequenceManager()
        {
            this.mSequenceDictionary = new Dictionary<Guid, Sequence>();
            this.mSequencePool = new List<Sequence>();
        }

        /// <summary>
        /// Subclasses decide which Sequence subclass each requestType gets.
        /// </summary>
        public abstract Sequence CreateSequence(Type requestType);

        /// <summary>
        /// Sequenceの除去
        /// </summary>
        public void RemoveSequence(Guid sequenceId)
        {
            try
            {
                // The lookup comes first so an unknown id throws and is swallowed below. Removing
                // an id that is not registered does nothing.
                GetSequence(sequenceId);

                lock (this.mSequenceDictionary)
                {
                    this.mSequenceDictionary.Remove(sequenceId);
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Sequenceの開始
        /// </summary>

        public IAsyncResult BeginSequence(Guid sequenceId, AsyncCallback callback, object asyncState, bool isUseMainThread = false)
        {
            // Throws SequenceNotFoundException for an unregistered id before any work starts.
            return GetSequence(sequenceId).Begin(callback, asyncState, isUseMainThread);
        }

        /// <summary>
        /// Sequenceのキャンセル
        /// </summary>
        public void CancelSequence(Guid sequenceId)
        {
            try
            {
                Sequence sequence = GetSequence(sequenceId);

                // For a CancellableSequence this returns as soon as the cancel has been queued, so
                // only synchronous Cancel overrides can raise the exceptions handled below.
                sequence.Cancel();
            }
            catch (AsyncOperationCancelledException)
            {
                // キャンセルされた場合はそのまま
                Logger.LogInternalMessage(InternalLogCategory.Verbose, string.Format("Operation has been cancelled successfully."), CLASS_NAME, "CancelSequence");

            }
            catch (Exception ex)
            {
                Logger.LogInternalMessage(InternalLogCategory.Error, string.Format("{0} on {1}:{2} -- {3}", ex.GetType().Name, ex.Source, ex.TargetSite, ex.Message), CLASS_NAME, "CancelSequence");
                // Every other error, including an unknown id, is logged and replaced by this
                // exception. The original is kept only in the log.
                throw new AsyncOperationCancelFailedException("Cancel failed");

            }
        }

        /// <summary>
        /// Sequenceの終了
        /// </summary>
        public void EndSequence(Guid sequenceId)
        {
            try
            {
                GetSequence(sequenceId).EndNoResult();
            }
            finally
            {
                // The id is removed even when the wait rethrows the sequence's exception, so a
                // second end call on the same id throws SequenceNotFoundException.
                RemoveSequence(sequenceId);
            }
        }

        /// <summary>
        /// Sequenceの終了、結果を返戻
        /// </summary>
        public object EndSequenceWithResult(Guid sequenceId)
        {
            try
            {
                return GetSequence(sequenceId).End();
            }
            finally
            {
                // As in EndSequence, the id is dropped whether End returns a value or throws.
                RemoveSequence(sequenceId);
            }
        }

        /// <summary>
        ///  中間情報の報告
        /// </summary>
        public void NotifyProgress(Guid sequenceId, object progressInfo)
        {
            try
            {
                // Any error, including an unknown id, is ignored, so progress reports never fail
                // the caller.
                GetSequence(sequenceId).NotifyProgress(progressInfo);
            }
            catch
            {
            }
        }

        /// <summary>
        /// 同期シーケンス処理を実行する
        /// </summary>
        public void PerformSyncSequence(Guid sequenceId)
        {
            GetSequence(sequenceId).PerformSyncRequest();
        }

        /// <summary>
        /// 同期シーケンス処理を実行し結果を返す
        /// </summary>
        public Object PerformSyncSequenceWithResult(Guid sequenceId)
        {
            // An unknown id throws. The default PerformSyncRequestWithResult returns null.
            return GetSequence(sequenceId).PerformSyncRequestWithResult();
        }

        /// <summary>
        /// Sequence処理を別スレッドで実行させる
        /// </summary>
        public void PerformAsyncSequenceThreadPool(Guid sequenceId)
        {
            GetSequence(sequenceId).PerformAsyncSequenceThreadPool();
            // The id is removed right after the work is queued, while it may still be running.
            // From then on the sequence cannot be found through this manager.
            RemoveSequence(sequenceId);
        }

        /// <summary>
        /// Sequenceの保持
        /// </summary>
        protected void SaveSequence(Guid sequenceId, Sequence sequence)
        {
            lock (this.mSequenceDictionary)
            {
                // A duplicate id is ignored, so the first sequence stored under an id stays
                // registered.
                if (mSequenceDictionary.Keys.Contains(sequenceId))
                {
                    return;
                }

                mSequenceDictionary.Add(sequenceId, sequence);
            }
        }

        /// <summary>
        /// SequenceIdからSequenceを取得
        /// </summary>
        protected Sequence GetSequence(Guid sequenceId)
        {
            lock (this.mSequenceDictionary)
            {
                if (mSequenceDictionary.ContainsKey(sequenceId))
                {
                    return mSequenceDictionary[sequenceId];
                }

                // Thrown while the lock is held. Callers that swallow it treat an unknown id as
                // nothing to do.
                throw new SequenceNotFoundException(string.Format("Sequence not found : {0}", sequenceId.ToString()));
            }
        }

        /// <summary>
        /// Sequenceのリサイクル
        /// </summary>
        protected void RecycleSequence(Sequence sequence)
        {
            lock (this.mSequencePool)
            {
                // The fresh id keeps a reused sequence from sharing the id it had before. That old
                // id may still be in the id table or held by callers, since recycling does not
                // remove it.
                sequence.RefreshSequenceId();
                this.mSequencePool.Add(sequence);
            }
        }

        /// <summary>
        /// Sequenceの取得
        /// </summary>
        protected bool GetSequenceFromPool(Type type, ref Sequence sequence)
        {
            lock (this.mSequencePool)
            {
                // Only an exact runtime-type match is taken, not a subclass. The first match in
                // the order sequences were recycled is used and removed from the pool.
                Sequence seq = this.mSequencePool.Where((s) => s.GetType() == type).FirstOrDefault();
                if (seq != null)
                {
                    sequence = seq;
                    this.mSequencePool.Remove(seq);
                    return true;
                }
            }

            return false;
        }


        /// <summary>
        /// Clears the id table only. Pooled sequences are kept, and no sequence is cancelled or
        /// disposed.
        /// </summary>
        protected void RemoveAllSequences()
        {
            lock (this.mSequenceDictionary)
            {
                this.mSequenceDictionary.Clear();
            }
        }
    }
}
