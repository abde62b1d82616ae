/*
 * XML models for moving tagged items to a location, plus a plain holder for per-tag move results.
 * MoveItem carries a target Location, a quantity, a Source, and the tags. MoveItemResponse repeats
 * these and adds a lot number, a lot status, and a message status and text. MoveItemWithLotStatus
 * shares MoveItem's root name, so both serialize to a MoveItem element, the second with an extra
 * LotStatusCode. TagMoveResponses has no XML mapping.
 */
using System.Xml.Serialization;

namespace PelteRix.Models.TagMovements
{
    [XmlRoot(ElementName = "Location")]
	public class Location
	{
		/// <summary>
		/// The levels default to empty strings, not null. A new Location therefore writes every
		/// level as an empty attribute instead of leaving it out.
		/// </summary>
		[XmlAttribute(AttributeName = "Level1")]
		public string Level1 { get; set; } = string.Empty;

		[XmlAttribute(AttributeName = "Level2")]
		public string Level2 { get; set; } = string.Empty;

		[XmlAttribute(AttributeName = "Level3")]
		public string Level3 { get; set; } = string.Empty;

		[XmlAttribute(AttributeName = "Level4")]
		public string Level4 { get; set; } = string.Empty;

		[XmlAttribute(AttributeName = "Level5")]
		public string Level5 { get; set; } = string.Empty;
	}

	[XmlRoot(ElementName = "MoveItem")]
	public class MoveItem
	{
		[XmlElement(ElementName = "Location")]
		public Location Location { get; set; }

		/// <summary>
		/// Quantity is text, not a number, so it is not checked as numeric on read or write.
		/// </summary>
		[XmlElement(ElementName = "Quantity")]
		public string Quantity { get; set; }

		[XmlElement(ElementName = "Source")]
		public Source Source { get; set; }

		[XmlElement(ElementName = "Tags")]
		public ScannedTags.Tags Tags { get; set; }
	}

	[XmlRoot(ElementName = "MoveItem-Response")]
	public class MoveItemResponse
	{
		[XmlElement(ElementName = "Location")]
		public Location Location { get; set; }

		[XmlElement(ElementName = "Quantity")]
		public string Quantity { get; set; }

		[XmlElement(ElementName = "LotNumber")]
		public string LotNumber { get; set; }

		[XmlElement(ElementName = "LotStatusCode")]
		public string LotStatusCode { get; set; }

		[XmlElement(ElementName = "Source")]
		public Source Source { get; set; }

		[XmlElement(ElementName = "Tags")]
		public ScannedTags.Tags Tags { get; set; }

		/// <summary>
		/// This property is mapped into the xmlns namespace, so it is written as an xmlns:xalan
		/// declaration.
		/// </summary>
		[XmlAttribute(AttributeName = "xalan", Namespace = "http://www.w3.org/2000/xmlns/")]
		public string Xalan { get; set; }

		[XmlAttribute(AttributeName = "MessageStatus")]
		public string MessageStatus { get; set; }

		[XmlAttribute(AttributeName = "MessageText")]
		public string MessageText { get; set; }
	}


	[XmlRoot(ElementName = "MoveItem")]
	public class MoveItemWithLotStatus
	{
		[XmlElement(ElementName = "Location")]
		public Location Location { get; set; }

		[XmlElement(ElementName = "Quantity")]
		public string Quantity { get; set; }

		/// <summary>
		/// This property has no XmlElement attribute, but XmlSerializer still writes it as an
		/// element named after the property, LotStatusCode.
		/// </summary>
		public string LotStatusCode { get; set; }

		[XmlElement(ElementName = "Source")]
		public Source Source { get; set; }

		[XmlElement(ElementName = "Tags")]
		public ScannedTags.Tags Tags { get; set; }
	}

	[XmlRoot(ElementName = "Source")]
	public class Source
	{
		[XmlAttribute(AttributeName = "Application")]
		public string Application { get; set; }

		[XmlAttribute(AttributeName = "BadgeNumber")]
		public string BadgeNumber { get; set; }

		[XmlAttribute(AttributeName = "Mode")]
		public string Mode { get; set; }

		/// <summary>
		/// Append is a string, not a bool, so its value passes through as written.
		/// </summary>
		[XmlAttribute(AttributeName = "Append")]
		public string Append { get; set; }
		[XmlAttribute(AttributeName = "TransactionReference")]
		public string TransactionReference { get; set; }
	}

	public class TagMoveResponses
    {
        /// <summary>
        /// The default message is Moving..., which an entry shows until its text is replaced.
        /// </summary>
        public TagMoveResponses()
        {
            this.ResponseMessage = "Moving...";
        }

        /// <summary>
        /// The caller supplies the starting message instead of the default.
        /// </summary>
        public TagMoveResponses(string initialText)
        {
            this.ResponseMessage = initialText;
        }

        public string TagId { get; set; }

        public string ResponseMessage { get; set; }
    }
}
