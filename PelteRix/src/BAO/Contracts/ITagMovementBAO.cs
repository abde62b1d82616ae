/*
 * Moves a group of tag ids to a location with a quantity, optionally also setting a lot status.
 */
using System.Threading.Tasks;
using PelteRix.Models.TagMovements;
using System.Collections.Generic;

namespace PelteRix.BAO.Contracts
{
    public interface ITagMovementBAO
    {
        /// <summary>
        /// Despite its name, locationString is a Location object, not a string.
        /// </summary>
        Task<MoveItemResponse> TagMovement(List<string> tagIds, Location locationString, string quantity);
        Task<MoveItemResponse> TagMovementWithLotStatus(List<string> tagIds, Location locationString, string quantity, string lotStatus);
    }
}
