/*
 * Declares asynchronous requests that move a tagged item, with or without a lot status, both
 * returning a MoveItemResponse.
 */
using System.Threading.Tasks;
using PelteRix.Models.LotStatus;
using PelteRix.Models.TagMovements;

namespace PelteRix.DAO.Contracts
{
    public interface ITagMovementDAO
    {
        Task<MoveItemResponse> TagMovement(MoveItem item);
        Task<MoveItemResponse> TagMovementWithLotStatus(MoveItemWithLotStatus body);
    }
}
