namespace Facebook.Unity
{
    using System.Collections.Generic;

    /// <summary>
    /// Result of a call to fetch link.
    /// </summary>
    public interface IAppLinkResult : IResult
    {
        /// <summary>
        /// Gets the url for this link.
        /// </summary>
        string Url { get; }

        /// <summary>
        /// Gets the target url for this link.
        /// </summary>
        string TargetUrl { get; }

        /// <summary>
        /// Gets the ref for this link.
        /// This is application specific.
        /// </summary>
        string Ref { get; }

        /// <summary>
        /// Gets the extras.
        /// </summary>
        IDictionary<string, object> Extras { get; }
    }
}
