namespace Evsanix.DataCapture.Core.Source
{
    using ObjCRuntime;

    /// <summary>
    /// Positions of a camera.
    /// </summary>
    [Native]
    public enum CameraPosition : ulong
    {
        /// <summary>
        /// The native side reads these values directly; do not renumber existing members.
        /// </summary>
        WorldFacing = 0,
        UserFacing = 1,
        Unspecified = 2
    }
}
