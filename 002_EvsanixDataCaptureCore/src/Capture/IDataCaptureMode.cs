namespace Evsanix.DataCapture.Core.Capture
{
    /// <summary> 
    /// Interface for data capture modes. Data capture modes are attached to a data capture context
    /// and control the capture process.
    /// </summary>
    interface IDataCaptureMode
    {
    }
}
