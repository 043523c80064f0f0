using System;

namespace com.almevan.mobile.http
{
    /// <summary>
    /// Names of the server requests and settings that the request code of other designs asks for
    /// by process code; each code is sent as its own name.
    /// </summary>
    public class ProcessCodes
    {
        public const String ACCEPT_JOBS = "ACCEPT_JOBS";
        public const String REJECT_JOBS = "REJECT_JOBS";
        public const String ADD_STOPS = "ADD_STOPS";
        public const String GET_BILLING_TYPES = "GET_BILLING_TYPES";
        public const String GET_PACKAGE_TYPES = "GET_PACKAGE_TYPES";
        public const String GET_PIECE_REFERENCE_JOB_STOPS = "GET_PIECE_REFERENCE_JOB_STOPS";
        /// <summary>
        /// Setting names.
        /// </summary>
        public const String PROCESS_Scan_On = "PROCESS_Scan_On";
        public const String CONTAINER_REFERENCE_NAME = "CONTAINER_REFERENCE_NAME";
    }
}
