namespace Evsanix.DataCapture.Core.Common.Geometry
{
    /// <summary>
    /// A point whose coordinates carry measure units.
    /// </summary>
    public partial struct PointWithUnit
    {
    }
}
