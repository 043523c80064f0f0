namespace Evsanix.DataCapture.Core.Source
{
    using ObjCRuntime;

    /// <summary>
    /// States of the torch.
    /// </summary>
    [Native]
    public enum TorchState : ulong
    {
        /// <summary>
        /// Auto is 2 and must stay aligned with the native value.
        /// </summary>
        Off = 0,
        On = 1,
        Auto = 2
    }
}
