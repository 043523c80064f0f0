namespace Evsanix.DataCapture.Core.Component
{
    using Foundation;
    using ObjCRuntime;

    /// <summary>
    /// A component of the data capture context.
    /// </summary>
    [Protocol]
    interface DataCaptureComponent
    {
        /// <summary>
        /// The identifier of the component.
        /// </summary>
        [Abstract]
        [Export("componentId")]
        string ComponentId { get; }
    }

    /// <summary>
    /// An empty marker interface paired with the DataCaptureComponent protocol; the binding
    /// generator uses the I-prefixed name as the parameter type.
    /// </summary>
    interface IDataCaptureComponent
    {
    }
}
