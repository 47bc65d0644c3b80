namespace Facebook.Unity
{
    /// <summary>
    /// A delegate that is invoked when Initialization finished.
    /// Use this initialized and set up the game state
    /// Example:
    /// <code>
    /// public void Awake() {
    ///   FB.Init(OnInitComplete, OnHideUnity);
    /// }
    ///
    /// private void OnInitComplete() {
    ///   if (!FB.IsLoggedIn) {
    ///     blah();
    ///   }
    /// }
    /// </code>
    /// </summary>
    public delegate void InitDelegate();
}
