namespace Evsanix.DataCapture.Core.Common.Geometry
{
    /// <summary>
    /// A size whose width and height carry measure units.
    /// </summary>
    public struct SizeWithUnit
    {
        /// <summary>
        /// The body is empty, so width and height are not kept by this struct.
        /// </summary>
        public SizeWithUnit(FloatWithUnit width, FloatWithUnit height)
        {
        }
    }
}
