namespace Evsanix.DataCapture.Core.License
{
    using ObjCRuntime;

    /// <summary>
    /// Expiration kinds of a license.
    /// </summary>
    [Native]
    public enum Expiration : ulong
    {
        /// <summary>
        /// The native side reads these numbers, so keep each member's value fixed.
        /// </summary>
        Available = 0,
        Perpetual = 1,
        NotAvailable = 2
    }
}
