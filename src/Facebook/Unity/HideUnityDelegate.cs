namespace Facebook.Unity
{
    /// <summary>
    /// A delegate for hide/show of Unity.
    /// </summary>
    public delegate void HideUnityDelegate(bool isUnityShown);
}
