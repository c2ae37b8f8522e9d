using System;

namespace FA.CommonUtil
{
    /// <summary>
    /// キャンセルされた時の例外
    /// </summary>
    public class AsyncOperationCancelledException : Exception
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public AsyncOperationCancelledException()
            : base()
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public AsyncOperationCancelledException(string message)
            : base(message)
        {
        }
    }
}
