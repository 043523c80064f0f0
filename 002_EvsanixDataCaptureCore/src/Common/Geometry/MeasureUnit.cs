namespace Evsanix.DataCapture.Core.Common.Geometry
{
    using ObjCRuntime;

    /// <summary>
    /// Units in which values can be measured.
    /// </summary>
    [Native]
    public enum MeasureUnit : ulong
    {
        /// <summary>
        /// Values map to native integers; keep numbering unchanged when adding units.
        /// </summary>
        Pixel = 0,
        Dip = 1,
        Fraction = 2
    }
}
