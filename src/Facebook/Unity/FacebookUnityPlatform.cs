/*
 * Internal platform enum with Unknown first, so an unset value reads as Unknown.
 */
namespace Facebook.Unity
{
    internal enum FacebookUnityPlatform
    {
        Unknown,
        Android,
        IOS,
        WebGL,
        WebPlayer,
    }
}
