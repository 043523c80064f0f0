namespace Evsanix.DataCapture.Core.Common.Graphics
{
    using ObjCRuntime;

    /// <summary>
    /// Channels of an image plane.
    /// </summary>
    [Native]
    public enum Channel : ulong
    {
        /// <summary>
        /// These integers cross to native code as is; append new channels instead of renumbering.
        /// </summary>
        Y = 0,
        U = 1,
        V = 2,
        R = 3,
        G = 4,
        B = 5,
        A = 6
    }
}
