namespace AudienceNetwork
{
    /// <summary>
    /// Supported banner and rectangle ad sizes.
    /// </summary>
    public enum AdSize
    {
        /// <summary>
        /// Values are explicit, so reordering members leaves the numbers unchanged.
        /// </summary>
        BANNER_HEIGHT_50 = 0,
        BANNER_HEIGHT_90 = 1,
        RECTANGLE_HEIGHT_250 = 2
    }
}
