/*
 * Lists the nine anchor points of a rectangle as native unsigned values, numbered row by row from
 * the top left.
 */
namespace Evsanix.DataCapture.Core.Common.Geometry
{
    using ObjCRuntime;

    /// <summary>
    /// Anchor points of a rectangle.
    /// </summary>
    [Native]
    public enum Anchor : ulong
    {
        /// <summary>
        /// Each row holds three values, so CenterRight, 5, sits in row one, column two, counting
        /// from zero.
        /// </summary>
        TopLeft = 0,
        TopCenter = 1,
        TopRight = 2,
        CenterLeft = 3,
        Center = 4,
        CenterRight = 5,
        BottomLeft = 6,
        BottomCenter = 7,
        BottomRight = 8
    }
}
