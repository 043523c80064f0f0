namespace Evsanix.DataCapture.Core.Capture
{
    /// <summary>
    /// The IDataCaptureContextListener interface can be used to get notified about the changes in certain states of 
    /// <see cref="DataCaptureContext"/>.
    /// </summary>
    interface IDataCaptureContextListener
    {
    }
}
