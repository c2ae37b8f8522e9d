namespace Logging
{
    /// <summary>
    /// Severity of an internal log message.
    /// </summary>
    public enum InternalLogCategory
    {
        Verbose,
        Warning,
        Error,
    }
}
