using System;

namespace FA.FrameCommon.SequenceManagement
{
    /// <summary>
    /// Sequenceが見つからなかった時の例外
    /// </summary>
    public class SequenceNotFoundException : Exception
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public SequenceNotFoundException()
            : base()
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public SequenceNotFoundException(string message)
            : base(message)
        {
        }
    }

}
