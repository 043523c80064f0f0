namespace Evsanix.DataCapture.Core.Source
{
    using ObjCRuntime;

    /// <summary>
    /// Video resolutions of a camera.
    /// </summary>
    [Native]
    public enum VideoResolution : ulong
    {
        /// <summary>
        /// Auto is 2 and Uhd4k was placed after it, so the numbering does not follow resolution
        /// order.
        /// </summary>
        Hd = 0,
        FullHd = 1,
        Auto = 2,
        Uhd4k = 3
    }
}
