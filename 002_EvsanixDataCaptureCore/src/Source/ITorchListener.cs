namespace Evsanix.DataCapture.Core.Source
{
    using Foundation;
    using ObjCRuntime;

    /// <summary>
    /// Can be used to get notified about changes of the torch state.
    /// </summary>
    [Protocol]
    interface TorchListener
    {
        /// <summary>
        /// Called when the torch state changes.
        /// </summary>
        /// <param name="torchState">The new torch state.</param>
        [Abstract]
        [Export("didChangeTorchToState:")]
        void OnTorchStateChanged(TorchState torchState);
    }

    /// <summary>
    /// This empty interface is the type that torch listeners are passed as. Its callback carries
    /// only the new TorchState and no source, so a listener cannot tell which torch changed.
    /// </summary>
    interface ITorchListener
    {
    }
}
