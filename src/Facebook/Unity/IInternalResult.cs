namespace Facebook.Unity
{
    /// <summary>
    /// Internal result interface for all internal result that are used to handle a callback.
    /// </summary>
    internal interface IInternalResult : IResult
    {
        /// <summary>
        /// Gets the callback ID used when onComplete was called on the native side.
        /// </summary>
        string CallbackId { get; }
    }
}
