namespace PelteRix.Models.Encoding
{
    /// <summary>
    /// Result of a best-effort, apply-on-save encode from the Asset Master Detail edit field.
    /// </summary>
    public class EncodeResult
    {
        public bool Success { get; set; }
        public string TagID { get; set; }
        public EncodeErrorType ErrorType { get; set; }

        // Diagnostic-only. Must never drive UI or grid branching - branch on
        // ErrorType instead. Wraps the raw SDK reason string so no caller is
        // tempted to depend on its exact wording.
        public string RawReason { get; set; }

        // Write-quality indicators, surfaced in EncodeFailureReporter so weak/
        // ambiguous failures can be told apart from true non-responses in telemetry.
        public int? Rssi { get; set; }            // dBm - reliability indicator
        public bool? TargetSeen { get; set; }      // did the radio see the target tag at all during the write window?
        public string DetectedTagId { get; set; }  // actual 24-hex-char tag seen, if different from the target tag

        /// <summary>
        /// TagID holds the id passed in. RawReason and the quality indicators stay null on success.
        /// </summary>
        public static EncodeResult Ok(string tagId)
        {
            return new EncodeResult
            {
                Success = true,
                TagID = tagId,
                ErrorType = EncodeErrorType.None
            };
        }

        /// <summary>
        /// On failure TagID keeps the id the caller started with. A different tag seen during the
        /// write goes in DetectedTagId, never in TagID.
        /// </summary>
        public static EncodeResult Fail(
            string originalTagId,
            EncodeErrorType type,
            string rawReason,
            int? rssi = null,
            bool? targetSeen = null,
            string detectedTagId = null)
        {
            return new EncodeResult
            {
                Success = false,
                TagID = originalTagId,
                ErrorType = type,
                RawReason = rawReason,
                Rssi = rssi,
                TargetSeen = targetSeen,
                DetectedTagId = detectedTagId
            };
        }
    }
}
