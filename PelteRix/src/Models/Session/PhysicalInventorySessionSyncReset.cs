/*
 * The request names a session and a last tag ID as XML elements. The reply has only a status and a
 * message, with no XML mapping attributes.
 */
using System.Xml.Serialization;

namespace PelteRix.Models.Session
{
    [XmlRoot(ElementName = "PhysicalInventorySessionSyncResetRequest")]
    public class PhysicalInventorySessionSyncResetRequest
    {
        [XmlElement(ElementName = "SessionID")]
        public string SessionID { get; set; }

        [XmlElement(ElementName = "LastTagID")]
        public string LastTagID { get; set; }
    }

    public class PhysicalInventorySessionSyncResetResponse
    {
        public string Status { get; set; }
        public string Message { get; set; }
    }
}
