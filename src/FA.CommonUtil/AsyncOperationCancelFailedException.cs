using System;

namespace FA.CommonUtil
{
    /// <summary>
    /// キャンセルに失敗した時の例外
    /// </summary>
    public class AsyncOperationCancelFailedException : Exception
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public AsyncOperationCancelFailedException()
            : base()
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public AsyncOperationCancelFailedException(string message)
            : base(message)
        {
        }
    }
}
