namespace Evsanix.DataCapture.Core.Common.Geometry
{
    using CoreGraphics;

    /// <summary>
    /// A polygon given by its four corners.
    /// </summary>
    public struct Quadrilateral
    {
        /// <summary>
        /// Plain field struct; the field order is the layout, so keep it when reordering members.
        /// </summary>
        public CGPoint TopLeft;
        public CGPoint TopRight;
        public CGPoint BottomRight;
        public CGPoint BottomLeft;
    }
}
