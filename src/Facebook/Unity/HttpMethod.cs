namespace Facebook.Unity
{
    /// <summary>
    /// Supported HTTP methods.
    /// </summary>
    public enum HttpMethod
    {
        /// <summary>
        /// Specification only.
        /// </summary>
        GET = 0,
        
        /// <summary>
        /// Specification only.
        /// </summary>
        POST = 1,

        /// <summary>
        /// Specification only.
        /// </summary>
        DELETE = 2
    }
}
