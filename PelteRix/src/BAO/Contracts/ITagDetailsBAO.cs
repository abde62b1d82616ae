/*
 * Loads the full Tag details for one item identifier.
 */
using System.Threading.Tasks;
using PelteRix.Models.ScannedTags;

namespace PelteRix.BAO.Contracts
{
	public interface ITagDetailsBAO
	{
		Task<Tag> GetTagDetails(string itemIdentifier);
	}
}
