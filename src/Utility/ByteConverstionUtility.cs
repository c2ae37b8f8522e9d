using System;
using System.Text;
using Logging;

namespace FA.FrameCommon.Utility
{
    /// <summary>
    /// Class for byte converstion.
    /// </summary>
    public class ByteConverstionUtility
    {
        /// <summary>
        /// ByteArrayToString method used to convert byte array to string
        /// </summary>
        /// <param Name="byteArray">Byte array</param>
        /// <returns>String</returns>
        public static string ByteArrayToString(byte[] byteArray)
        {
            string retString = string.Empty;
            try
            {
                if (byteArray != null)
                {
                    // ASCII decoding replaces bytes above 0x7F with '?', so non-ASCII text is not
                    // preserved.
                    retString = Encoding.ASCII.GetString(byteArray);
                }

            }
            catch (Exception ex)
            {
                Logger.LogInternalMessage(InternalLogCategory.Error, string.Format
                    ("{0} on {1}:{2} -- {3}", ex.GetType().Name, ex.Source, ex.TargetSite, ex.Message),
                    "FA.FrameCommon.Utility.ByteConverstionUtility",
                    "ByteArrayToString");
            }

            // A null array gives an empty string.
            return retString;
        }
    }
}
