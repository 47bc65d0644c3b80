namespace Facebook.Unity
{
    using System.Collections.Generic;

    /// <summary>
    /// App request result interface.
    /// </summary>
    public interface IAppRequestResult : IResult
    {
        /// <summary>
        /// Gets the identifier of the request.
        /// Pass this to Games request APIs.
        /// </summary>
        string RequestID
        {
            get;
        }
        
        /// <summary>
        /// Gets the IDs of the recipients who will receive the request.
        /// </summary>
        IEnumerable<string> To
        {
            // An IEnumerable, so finding the number of recipients or a particular one means
            // iterating it.
            get;
        }
    }
}
