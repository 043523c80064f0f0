namespace Evsanix.DataCapture.Core.Source
{
    using ObjCRuntime;

    /// <summary>
    /// Focus ranges of a camera.
    /// </summary>
    [Native]
    public enum FocusRange : ulong
    {
        /// <summary>
        /// The native side depends on these values, so keep them stable.
        /// </summary>
        Full = 0,
        Far = 1,
        Near = 2
    }
}
