/*
 * Wraps a single Status string for a commissioning response.
 */
using System.Xml.Serialization;

namespace PelteRix.Models.Assets
{
	public class CommissionResponseMessage
	{
		public string Status {
			get;
			set;
		}
	}
}
