namespace Evsanix.DataCapture.Core.Capture
{
    /// <summary>
    /// The IDataCaptureContextFrameListener interface can be used to get notified when frames are being processed.
    /// </summary>
    interface IDataCaptureContextFrameListener
    {
    }
}
