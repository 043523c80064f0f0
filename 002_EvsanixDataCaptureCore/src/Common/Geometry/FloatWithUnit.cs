namespace Evsanix.DataCapture.Core.Common.Geometry
{
    using System;

    /// <summary>
    /// A floating point value together with its measure unit.
    /// </summary>
    public struct FloatWithUnit
    {
        /// <summary>
        /// The constructor body is empty, so value and unit are not stored anywhere in this struct.
        /// </summary>
        public FloatWithUnit(nfloat value, MeasureUnit unit)
        {
        }
    }
}
