/*
 * Declares the contract for creating, running, cancelling, ending and reporting progress on
 * sequences; every member except CreateSequence addresses a sequence by its Guid.
 */
using System;

namespace FA.FrameCommon.SequenceManagement
{
    public interface ISequenceManagement
    {
        Sequence CreateSequence(Type requestType);

        void RemoveSequence(Guid sequenceId);

        /// <summary>
        /// Follows the Begin/End asynchronous pattern; isUseMainThread is optional and defaults to
        /// false.
        /// </summary>
        IAsyncResult BeginSequence(Guid sequenceId, AsyncCallback callback, Object asyncState,bool isUseMainThread=false);
        void CancelSequence(Guid sequenceId);
        void EndSequence(Guid sequenceId);
        Object EndSequenceWithResult(Guid sequenceId);
        void NotifyProgress(Guid sequenceId,Object progressInfo);

        void PerformSyncSequence(Guid sequenceId);

        Object PerformSyncSequenceWithResult(Guid sequenceId);

        void PerformAsyncSequenceThreadPool(Guid sequenceId);
    }
}
