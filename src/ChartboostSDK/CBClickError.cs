/*
 * Reasons a click can fail, with explicit values zero to three.
 */
namespace ChartboostSDK
{
    public enum CBClickError
    {
        UriInvalid = 0,
        UriUnrecognized = 1,
        AgeGateFailure = 2,
        Internal = 3
    }
}
