namespace Evsanix.DataCapture.Core.Common.Geometry
{
    using ObjCRuntime;

    /// <summary>
    /// Ways in which a size can be specified.
    /// </summary>
    [Native]
    public enum SizingMode : ulong
    {
        /// <summary>
        /// Each member's integer is passed to native code, so existing values must not shift.
        /// </summary>
        WidthAndHeight = 0,
        WidthAndAspectRatio = 1,
        HeightAndAspectRatio = 2
    }
}
