namespace Facebook.Unity
{
    using System.Collections.Generic;

    /// <summary>
    /// Interface for wrapping a graph request result.
    /// </summary>
    public interface IGraphResult : IResult
    {
        /// <summary>
        /// Gets the results as a list of objects.
        /// In the event the request yields a json object or boolean, this list will contain a single element.
        /// If the result is a json array, this list will represent it in a sequential manner.
        /// </summary>
        IList<object> ResultList { get; }

        /// <summary>
        /// Gets the result texture.
        /// </summary>
        UnityEngine.Texture2D Texture { get; }
    }
}
