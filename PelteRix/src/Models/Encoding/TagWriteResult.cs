namespace PelteRix.Models.Encoding
{
    /// <summary>
    /// Reusable success/failure wrapper around a raw 96-bit tag write, so callers
    /// (commission screen, grid flows, "encode all") can branch on Success rather
    /// than relying on exceptions or 24-hex-char string-length checks used elsewhere.
    /// </summary>
    public class TagWriteResult
    {
        public bool Success { get; set; }
        public EncodeErrorType ErrorType { get; set; }

        // Diagnostic-only. Must never drive UI/grid branching - match on ErrorType instead.
        public string RawReason { get; set; }

        public int? Rssi { get; set; }            // dBm - reliability indicator
        public bool? TargetSeen { get; set; }      // did the radio see the target tag at all during the write window?
        public string DetectedTagId { get; set; }  // actual 24-hex-char tag seen, if different from the target tag

        /// <summary>
        /// Ok leaves RawReason, Rssi, TargetSeen and DetectedTagId null, so only failures carry
        /// diagnostics.
        /// </summary>
        public static TagWriteResult Ok()
        {
            return new TagWriteResult { Success = true, ErrorType = EncodeErrorType.None };
        }

        /// <summary>
        /// The quality indicators default to null, so callers pass only what the reader reported. A
        /// null means the value was not given.
        /// </summary>
        public static TagWriteResult Fail(
            EncodeErrorType type,
            string rawReason,
            int? rssi = null,
            bool? targetSeen = null,
            string detectedTagId = null)
        {
            return new TagWriteResult
            {
                Success = false,
                ErrorType = type,
                RawReason = rawReason,
                Rssi = rssi,
                TargetSeen = targetSeen,
                DetectedTagId = detectedTagId
            };
        }
    }
}
