/*
 * Describes device configuration read through XmlSerializer. MobileDeviceSetting maps child
 * elements of its root mostly as strings, so flags, timeouts and limits arrive as text and any
 * conversion happens elsewhere. It nests an EncodingCounter element and reads
 * GeigerQuickSearchMode as a typed element. Provisioning is a separate plain holder for an
 * address, a configuration ID and an API key.
 */
using PelteRix.Models.Geiger;
using System.Xml.Serialization;

namespace PelteRix.Models.Provisioning
{
    [XmlRoot(ElementName = "MobileDeviceSetting")]
    public class MobileDeviceSetting
    {
        /// <summary>
        /// Key has no XmlElement attribute, but as a public read/write property it is still mapped
        /// by default to an element named Key.
        /// </summary>
        public int Key { get; set; }
        [XmlElement(ElementName = "ID")]
        public string ID { get; set; }
        [XmlElement(ElementName = "Name")]
        public string Name { get; set; }
        [XmlElement(ElementName = "PelteRixServer")]
        public string PelteRixServer { get; set; }
        /// <summary>
        /// Stays a string, so unlike SessionTimeout a non-numeric value survives deserialization
        /// unchanged.
        /// </summary>
        [XmlElement(ElementName = "ServerTimeout")]
        public string ServerTimeout { get; set; }
        [XmlElement(ElementName = "DeviceID")]
        public string DeviceID { get; set; }
        [XmlElement(ElementName = "SendDeviceID")]
        public string SendDeviceID { get; set; }
        [XmlElement(ElementName = "UsePartID")]
        public string UsePartID { get; set; }
        [XmlElement(ElementName = "AllowProductCommissioning")]
        public string AllowProductCommissioning { get; set; }
        [XmlElement(ElementName = "AllowAssetCommissioning")]
        public string AllowAssetCommissioning { get; set; }
        [XmlElement(ElementName = "AllowEmployeeCommissioning")]
        public string AllowEmployeeCommissioning { get; set; }
        [XmlElement(ElementName = "AllowLocationCommissioning")]
        public string AllowLocationCommissioning { get; set; }
        [XmlElement(ElementName = "EnableInventoryCommissioning")]
        public string EnableInventoryCommissioning { get; set; }
        [XmlElement(ElementName = "RfAttenuation")]
        public string RfAttenuation { get; set; }
        /// <summary>
        /// Filled from a nested EncodingCounter element; if that element is absent, the property
        /// stays null.
        /// </summary>
        [XmlElement(ElementName = "EncodingCounter")]
        public EncodingCounter EncodingCounter { get; set; }
        [XmlElement(ElementName = "EncodeWhenCommissioning")]
        public string EncodeWhenCommissioning { get; set; }
        [XmlElement(ElementName = "AllowEncodingToggle")]
        public string AllowEncodingToggle { get; set; }
        /// <summary>
        /// The xsd and xsi attributes in the xmlns namespace are the namespace declarations on the
        /// root element.
        /// </summary>
        [XmlAttribute(AttributeName = "xsd", Namespace = "http://www.w3.org/2000/xmlns/")]
        public string Xsd { get; set; }
        [XmlAttribute(AttributeName = "xsi", Namespace = "http://www.w3.org/2000/xmlns/")]
        public string Xsi { get; set; }
        [XmlElement(ElementName = "AllowGrouping")]
        public string AllowGrouping { get; set; }
        /// <summary>
        /// The property name differs from the XML: the ShowUnmappedTags element fills ShowUnmapped.
        /// </summary>
        [XmlElement(ElementName = "ShowUnmappedTags")]
        public string ShowUnmapped { get; set; }
        [XmlElement(ElementName = "UseEfApis")]
        public string UseEfApis { get; set; }
        /// <summary>
        /// This is a string holding the element's raw text, not the Geiger GeigerDisplayAttribute
        /// model with ID and Name.
        /// </summary>
        [XmlElement(ElementName = "GeigerDisplayAttribute")]
        public string GeigerDisplayAttribute { get; set; }
        [XmlElement(ElementName = "GeigerSearchListTagLimit")]
        public string GeigerSearchListTagLimit { get; set; }
        [XmlElement(ElementName = "GeigerDefaultSearchFieldKey")]
        public string GeigerDefaultSearchFieldKey { get; set; }
        /// <summary>
        /// Carries no XmlElement attribute, and nothing in this class links it to the key text in
        /// GeigerDefaultSearchFieldKey.
        /// </summary>
        public GeigerSearchField GeigerDefaultSearchField { get; set; }
        [XmlElement(ElementName = "GeigerLocateModeName")]
        public string GeigerLocateModeName { get; set; }
        [XmlElement(ElementName = "GeigerValidateModeName")]
        public string GeigerValidateModeName { get; set; }
        [XmlElement(ElementName = "GeigerHideLocateModeButton")]
        public string GeigerHideLocateModeButton { get; set; }
        [XmlElement(ElementName = "GeigerHideValidateModeButton")]
        public string GeigerHideValidateModeButton { get; set; }
        [XmlElement(ElementName = "GeigerQuickSearchMode")]
        public GeigerQuickSearchMode GeigerQuickSearchMode { get; set; }
        [XmlElement(ElementName = "GeigerQuickSearchRegexPattern")]
        public string GeigerQuickSearchRegexPattern { get; set; }
        [XmlElement(ElementName = "GeigerShowUnexpectedValidationItems")]
        public string GeigerShowUnexpectedValidationItems { get; set; }
        /// <summary>
        /// An int, unlike ServerTimeout, so a non-integer element value makes deserialization fail;
        /// an absent element leaves the value at 0.
        /// </summary>
        [XmlElement(ElementName = "SessionTimeout")]
        public int SessionTimeout { get; set; }
    }

    public class Provisioning
    {
        /// <summary>
        /// All three values start null until they are set.
        /// </summary>
        public Provisioning()
        {
        }
        public string IPAddress { get; set; }
        public string ConfigurationID { get; set; }
        public string ApiKey { get; set; }
    }

}
