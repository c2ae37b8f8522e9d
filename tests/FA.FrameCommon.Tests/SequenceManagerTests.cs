/*
 * Tests the sequence manager through a small subclass that takes sequences from a pool before
 * creating new ones. They cover completion and callbacks on a background thread, and failures
 * rethrown by End. They cover work run on a WinForms UI thread, cancellation, progress, sync and
 * thread-pool calls, and unknown ids. They also show that a recycled sequence is handed out again
 * only for its own type, with a fresh id. Each sequence is removed after End, so reusing an id
 * afterwards throws SequenceNotFoundException.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using FA.CommonUtil;
using FA.FrameCommon.SequenceManagement;
using Xunit;

namespace FA.FrameCommon.Tests
{
    public class SequenceManagerTests
    {
        // A caller's manager: reuses a pooled sequence of the requested type, else creates one.
        private class TestSequenceManager : SequenceManager
        {
            public override Sequence CreateSequence(Type requestType)
            {
                Sequence sequence = null;
                // The pool fills the ref argument only for a pooled sequence of the requested
                // type; on a miss the sequence is created and receives the manager through its
                // constructor.
                if (!this.GetSequenceFromPool(requestType, ref sequence))
                {
                    sequence = (Sequence)Activator.CreateInstance(requestType, this);
                }

                // Saving happens on both paths. A sequence reused from the pool is registered
                // under the new id it carries by then.
                this.SaveSequence(sequence.SequenceId, sequence);
                return sequence;
            }

            /// <summary>
            /// RecycleSequence is protected, so this wrapper lets the tests put a removed sequence
            /// back into the pool.
            /// </summary>
            public void Recycle(Sequence sequence)
            {
                this.RecycleSequence(sequence);
            }
        }

        private class WorkSequence : Sequence
        {
            /// <summary>
            /// Set by a test before Begin. When it is present, DoWork completes with it as a
            /// failure instead of a value.
            /// </summary>
            public Exception Failure;
            public int WorkThreadId;
            public object Progress;
            public readonly ManualResetEvent ThreadPoolWorkDone = new ManualResetEvent(false);

            public WorkSequence(ISequenceManagement sequenceManager) : base(sequenceManager)
            {
            }

            protected override void DoWork()
            {
                // The tests compare this against the calling thread's id to prove where the work
                // ran.
                this.WorkThreadId = Thread.CurrentThread.ManagedThreadId;
                if (this.Failure != null)
                {
                    ((AsyncResult)this.mAsyncResult).SetAsCompleted(this.Failure);
                }
                else
                {
                    ((AsyncResult<object>)this.mAsyncResult).SetAsCompleted("done");
                }
            }

            public override void NotifyProgress(object progressInfo)
            {
                this.Progress = progressInfo;
            }

            public override object PerformSyncRequestWithResult()
            {
                return "sync";
            }

            protected override void DoWorkInThreadPool(object unused)
            {
                // The test waits on this event, because the thread-pool call returns before the
                // work runs.
                this.ThreadPoolWorkDone.Set();
            }
        }

        private class OtherWorkSequence : WorkSequence
        {
            public OtherWorkSequence(ISequenceManagement sequenceManager) : base(sequenceManager)
            {
            }
        }

        // Runs until it is cancelled; after five seconds it completes with a value instead.
        private class WaitingSequence : CancellableSequence
        {
            public WaitingSequence(ISequenceManagement sequenceManager) : base(sequenceManager)
            {
            }

            protected override void DoWork()
            {
                CancellableAsyncResult<object> result = (CancellableAsyncResult<object>)this.mAsyncResult;
                // SpinUntil returns once IsCancelled is true or after 5000 ms. SetAsCompleted
                // still runs after a cancel, yet End then throws the cancellation, so a cancel is
                // not overridden by a later completion.
                SpinWait.SpinUntil(() => result.IsCancelled, 5000);
                result.SetAsCompleted("not cancelled");
            }
        }

        [Fact]
        public void BeginThenEndGivesTheResultOnABackgroundThread()
        {
            TestSequenceManager manager = new TestSequenceManager();
            WorkSequence sequence = (WorkSequence)manager.CreateSequence(typeof(WorkSequence));
            object callbackState = null;
            ManualResetEvent callbackDone = new ManualResetEvent(false);

            // The state object "state" must come back as AsyncState in the callback.
            manager.BeginSequence(sequence.SequenceId, ar => { callbackState = ar.AsyncState; callbackDone.Set(); }, "state");

            // End blocks until DoWork completes and returns its value.
            Assert.Equal("done", manager.EndSequenceWithResult(sequence.SequenceId));
            Assert.NotEqual(Thread.CurrentThread.ManagedThreadId, sequence.WorkThreadId);
            // The callback can run after End has already returned, so the test waits for it rather
            // than checking at once.
            Assert.True(callbackDone.WaitOne(5000));
            Assert.Equal("state", callbackState);
            Assert.Throws<SequenceNotFoundException>(() => manager.EndSequenceWithResult(sequence.SequenceId));
        }

        [Fact]
        public void ExceptionOfTheWorkReachesEndAndTheSequenceIsRemoved()
        {
            TestSequenceManager manager = new TestSequenceManager();
            WorkSequence sequence = (WorkSequence)manager.CreateSequence(typeof(WorkSequence));
            sequence.Failure = new InvalidOperationException("device busy");

            manager.BeginSequence(sequence.SequenceId, null, null);

            // Assert.Same proves End rethrows the exact exception object rather than a wrapper.
            Assert.Same(sequence.Failure, Assert.Throws<InvalidOperationException>(() => manager.EndSequence(sequence.SequenceId)));
            // A failed sequence is removed just as a successful one is.
            Assert.Throws<SequenceNotFoundException>(() => manager.EndSequence(sequence.SequenceId));
        }

        [Fact]
        public void OnTheUiThreadTheWorkRunsThereWhileEndWaits()
        {
            int uiThreadId = 0;
            WorkSequence sequence = null;
            object result = null;
            Exception error = null;
            Thread uiThread = new Thread(() =>
            {
                // Catching here matters because an unhandled exception on a plain thread ends the
                // test process instead of failing the test; the error is checked on the test
                // thread.
                try
                {
                    // The WinForms context marks this thread as a UI thread for the manager.
                    SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
                    uiThreadId = Thread.CurrentThread.ManagedThreadId;
                    TestSequenceManager manager = new TestSequenceManager();
                    sequence = (WorkSequence)manager.CreateSequence(typeof(WorkSequence));
                    // With true as the fourth argument, the work runs on this UI thread, as the
                    // thread-id assert below shows. End must still come back with the result, and
                    // the 20-second Join turns a hang into a failure.
                    manager.BeginSequence(sequence.SequenceId, null, null, true);
                    result = manager.EndSequenceWithResult(sequence.SequenceId);
                }
                catch (Exception ex)
                {
                    error = ex;
                }
            });
            // WinForms needs a single-threaded apartment.
            uiThread.SetApartmentState(ApartmentState.STA);
            uiThread.Start();

            Assert.True(uiThread.Join(20000));
            Assert.Null(error);
            Assert.Equal("done", result);
            Assert.Equal(uiThreadId, sequence.WorkThreadId);
        }

        [Fact]
        public void CancelMakesEndThrowTheCancellation()
        {
            TestSequenceManager manager = new TestSequenceManager();
            Sequence sequence = manager.CreateSequence(typeof(WaitingSequence));
            manager.BeginSequence(sequence.SequenceId, null, null);

            // Cancel arrives while DoWork is spinning on IsCancelled.
            manager.CancelSequence(sequence.SequenceId);

            Assert.Throws<AsyncOperationCancelledException>(() => manager.EndSequenceWithResult(sequence.SequenceId));
        }

        [Fact]
        public void ProgressAndSyncAndThreadPoolCallsReachTheSequence()
        {
            TestSequenceManager manager = new TestSequenceManager();
            WorkSequence sequence = (WorkSequence)manager.CreateSequence(typeof(WorkSequence));

            // Progress is forwarded at once, since the next line checks it without waiting.
            manager.NotifyProgress(sequence.SequenceId, 50);
            Assert.Equal(50, sequence.Progress);
            Assert.Equal("sync", manager.PerformSyncSequenceWithResult(sequence.SequenceId));

            manager.PerformAsyncSequenceThreadPool(sequence.SequenceId);
            Assert.True(sequence.ThreadPoolWorkDone.WaitOne(5000));
            // After these perform calls the id is no longer registered.
            Assert.Throws<SequenceNotFoundException>(() => manager.PerformSyncSequence(sequence.SequenceId));
        }

        [Fact]
        public void UnknownIdsThrowExceptForProgressAndRemove()
        {
            TestSequenceManager manager = new TestSequenceManager();
            Guid unknownId = Guid.NewGuid();

            // For unknown ids, progress and remove are silently ignored, while Begin throws
            // SequenceNotFoundException.
            manager.NotifyProgress(unknownId, 50);
            manager.RemoveSequence(unknownId);
            Assert.Throws<SequenceNotFoundException>(() => manager.BeginSequence(unknownId, null, null));
            // Cancelling an unknown id reports a failed cancel rather than a missing sequence.
            Assert.Throws<AsyncOperationCancelFailedException>(() => manager.CancelSequence(unknownId));
        }

        [Fact]
        public void RecycledSequenceComesBackWithANewIdForItsExactTypeOnly()
        {
            TestSequenceManager manager = new TestSequenceManager();
            Sequence sequence = manager.CreateSequence(typeof(WorkSequence));
            Guid firstId = sequence.SequenceId;
            // The sequence is removed from the manager first and only then recycled into the pool.
            manager.RemoveSequence(firstId);
            manager.Recycle(sequence);

            // A request for a different type gets a new instance and leaves the pooled sequence in
            // the pool, as the next request shows.
            Assert.NotSame(sequence, manager.CreateSequence(typeof(OtherWorkSequence)));
            Sequence reused = manager.CreateSequence(typeof(WorkSequence));
            Assert.Same(sequence, reused);
            // The reused instance gets a new id, so the old id cannot reach it.
            Assert.NotEqual(firstId, reused.SequenceId);
            // The pool held one sequence and is now empty, so a new instance is created.
            Assert.NotSame(sequence, manager.CreateSequence(typeof(WorkSequence)));
        }
    }
}
