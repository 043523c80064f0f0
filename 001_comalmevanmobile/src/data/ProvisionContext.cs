using System;

namespace com.almevan.mobile.data
{
    /// <summary>
    /// What one screen hands to the next in the provisioning design.
    /// </summary>
    public static partial class ProvisionContext
    {
        /// <summary>
        /// The manifest last chosen from the manifest list, and whether it was chosen only to be
        /// viewed.
        /// </summary>
        public static String LastViewManifest;
        public static bool ViewManifestOnly;
    }
}
