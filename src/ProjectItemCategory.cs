namespace FA.FrameCommon
{
    /// <summary>
    /// Category of an item in the project tree.
    /// </summary>
    public enum ProjectItemCategory
    {
        Unknown,
        Gateway,
        Communication,
        Channel,
        Device,
        Module,
    }
}
