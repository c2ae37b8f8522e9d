namespace FA.FrameCommon
{
    /// <summary>
    /// Role of the user, which decides the operations UserAccessUtility permits.
    /// </summary>
    public enum FAUserLevel
    {
        Administrator,
        Guest,
        Operator,
    }
}
