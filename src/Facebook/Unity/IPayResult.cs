namespace Facebook.Unity
{
    /// <summary>
    /// Pay result.
    /// </summary>
    public interface IPayResult : IResult
    {
        /// <summary>
        /// Gets the error code.
        /// </summary>
        long ErrorCode { get; }
    }
}
