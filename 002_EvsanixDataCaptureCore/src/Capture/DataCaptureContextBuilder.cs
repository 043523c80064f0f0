namespace Evsanix.DataCapture.Core.Capture
{
    using Evsanix.DataCapture.Core.Common.Geometry;

    /// <summary>
    /// A builder class for <see cref="DataCaptureContext"/>.
    /// </summary>
    public sealed partial class DataCaptureContextBuilder
    {
        /// <summary>
        /// The key is kept read-only once set; externalId and deviceName are never assigned, so
        /// they stay null.
        /// </summary>
        private readonly string licenseKey;
        private string externalId;
        private string deviceName;

        /// <summary>
        /// Initialize the builder with with provided license key.
        /// </summary>
        /// <param name="licenseKey">A license key that will be used to initialize <see cref="DataCaptureContext"/>.</param>
        public DataCaptureContextBuilder(string licenseKey)
        {
            this.licenseKey = licenseKey;
        }
    }
}
