namespace Facebook.Unity
{
    /// Result of a share operation.
    public interface IShareResult : IResult
    {
        /// <summary>
        /// Gets the post id for the newly posted.
        /// </summary>
        string PostId
        {
            // Read-only property. Implementations supply the value, and callers cannot set it.
            get;
        }
    }
}
