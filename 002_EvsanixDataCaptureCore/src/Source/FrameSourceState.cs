namespace Evsanix.DataCapture.Core.Source
{
    using ObjCRuntime;

    /// <summary>
    /// States of a frame source.
    /// </summary>
    [Native]
    public enum FrameSourceState : ulong
    {
        /// <summary>
        /// Off and On are steady states, while Starting and Stopping are in transition; the numbers
        /// go to native code.
        /// </summary>
        Off = 0,
        On = 1,
        Starting = 2,
        Stopping = 3
    }
}
