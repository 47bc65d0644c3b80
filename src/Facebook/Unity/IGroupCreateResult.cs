namespace Facebook.Unity
{
    /// <summary>
    /// Result of a group create operation.
    /// </summary>
    public interface IGroupCreateResult : IResult
    {
        /// <summary>
        /// Gets the group id for the newly created group.
        /// </summary>
        string GroupId
        {
            // Read-only property. Implementations supply the value, and callers cannot set it.
            get;
        }
    }
}
