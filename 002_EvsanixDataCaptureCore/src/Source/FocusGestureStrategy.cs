namespace Evsanix.DataCapture.Core.Source
{
    using ObjCRuntime;

    /// <summary>
    /// Strategies for focusing by gesture.
    /// </summary>
    [Native]
    public enum FocusGestureStrategy : ulong
    {
        /// <summary>
        /// The numbers are passed to native code as is; append new strategies rather than
        /// inserting.
        /// </summary>
        None = 0,
        Manual = 1,
        ManualUntilCapture = 2
    }
}
