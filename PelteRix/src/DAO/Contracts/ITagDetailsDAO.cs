/*
 * Declares one asynchronous lookup of a tag's details by its item identifier.
 */
using System.Threading.Tasks;
using PelteRix.Models.ScannedTags;

namespace PelteRix.DAO.Contracts
{
	public interface ITagDetailsDAO
	{
		Task<Tag> GetTagDetails(string itemIdentifier);
	}
}
