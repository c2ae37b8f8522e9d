namespace FA.FrameCommon.Utility
{
    /// <summary>
    /// Encapsulate the string value which defined in OPC Inside FA.
    /// </summary>
    public class StringDef
    {
        /// <summary>
        /// Gets Invisible Catalog item Key
        /// </summary>
        public static readonly string INVISIBLE_CATALOGITEMKEY = string.Empty;
    }
}
