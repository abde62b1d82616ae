/*
 * A request and a response that carry the count summary for a physical inventory session: a
 * session, device, badge, five location levels, a duration and five tallies. The response echoes
 * every request field and adds a status, a message and four rates. Neither class has XML mapping
 * attributes.
 */
namespace PelteRix.Models.Session
{
    /// <summary>
    /// PI Session Count Summary Request
    /// </summary>
    public class PhysicalInventoryCountSummaryRequest
    {
        /// <summary>
        /// The Session Id
        /// </summary>
        /// <value>The session identifier.</value>
        public string SessionID { get; set; }
        /// <summary>
        /// The device Id
        /// </summary>
        /// <value>The device identifier.</value>
        public string DeviceID { get; set; }
        /// <summary>
        /// The current Officers badge number
        /// </summary>
        /// <value>The employee badge.</value>
        public string EmployeeBadge { get; set; }
        /// <summary>
        /// The five location levels are plain strings, and no level is checked against another.
        /// </summary>
        public string Level1 { get; set; }
        public string Level2 { get; set; }
        public string Level3 { get; set; }
        public string Level4 { get; set; }
        public string Level5 { get; set; }
        /// <summary>
        /// The duration is kept as text, so its format is whatever the sender writes.
        /// </summary>
        public string CountDuration { get; set; }
        /// <summary>
        /// These five counts are independent ints, and nothing here checks that found, not-found,
        /// unexpected and unmapped add up to TotalExpectedCount.
        /// </summary>
        public int TotalExpectedCount { get; set; }
        public int NotFoundCount { get; set; }
        public int FoundCount { get; set; }
        public int UnexpectedCount { get; set; }
        public int UnmappedCount { get; set; }
    }

    /// <summary>
    /// PI send count summary response.
    /// </summary>
    public class PhysicalInventoryCountSummaryResponse
    {
        /// <value>The status.</value>
        public string Status { get; set; }
        /// <summary>
        /// Message is free text that goes with Status.
        /// </summary>
        public string Message { get; set; }
        public string SessionID { get; set; }
        public string DeviceID { get; set; }
        public string EmployeeBadge { get; set; }
        public string Level1 { get; set; }
        public string Level2 { get; set; }
        public string Level3 { get; set; }
        public string Level4 { get; set; }
        public string Level5 { get; set; }
        public string CountDuration { get; set; }
        /// <summary>
        /// The counts are copied across as sent, and any count that is never set reads as 0.
        /// </summary>
        public int TotalExpectedCount { get; set; }
        public int NotFoundCount { get; set; }
        public int FoundCount { get; set; }
        public int UnexpectedCount { get; set; }
        public int UnmappedCount { get; set; }

        /// <summary>
        /// The rates are plain doubles set by whoever builds the response, and this class does no
        /// arithmetic. A rate that is never assigned reads as 0.
        /// </summary>
        public double SummarizedAccuracy { get; set; }
        public double NotFoundItemRate { get; set; }
        public double UnexpectedItemRate { get; set; }
        public double DiscrepancyRate { get; set; }
    }
}
