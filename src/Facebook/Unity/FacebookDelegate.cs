namespace Facebook.Unity
{
    /// <summary>
    /// Convenience delegate for callbacks from the Facebook web.
    /// </summary>
    /// <typeparam name="T">The type that with be bundled in the result.</typeparam>
    public delegate void FacebookDelegate<T>(T result) where T : IResult;
}
