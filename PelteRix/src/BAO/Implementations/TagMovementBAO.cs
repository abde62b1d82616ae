/*
 * Builds tag movement requests and sends them through the movement DAO. Each method normalises the
 * target location, stamps a fixed source of application "ATw" in mode "MOVE" with the current
 * App.BADGE_NUMBER, and wraps every tag ID. It then posts the payload; the two methods differ only
 * in whether a lot status code goes along and which DAO call carries it.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using PelteRix.BAO.Contracts;
using PelteRix.DAO.Contracts;
using PelteRix.Models.ScannedTags;
using PelteRix.Models.TagMovements;

namespace PelteRix.BAO.Implementations
{
    /// <summary>
    /// The tag movement bao.
    /// </summary>
    public class TagMovementBAO : ITagMovementBAO
    {
        /// <summary>
        /// Sends the finished movement payloads and returns the server's response objects.
        /// </summary>
        private ITagMovementDAO _tagMovementDAO;

        /// <summary>
        /// Initializes a new instance of the <see cref="TagMovementBAO"/> class.
        /// </summary>
        /// <param name="tagMovementDAO">
        /// The tag movement dao.
        /// </param>
        public TagMovementBAO(ITagMovementDAO tagMovementDAO)
        {
            this._tagMovementDAO = tagMovementDAO;
        }

        /// <summary>
        /// The tag movement.
        /// </summary>
        /// <param name="tagIds">
        /// The tag ids.
        /// </param>
        /// <param name="locationString">
        /// The location string.
        /// </param>
        /// <param name="quantity">
        /// The quantity.
        /// </param>
        /// <returns>
        /// The <see cref="Task"/>.
        /// </returns>
        public async Task<MoveItemResponse> TagMovement(List<string> tagIds, Location locationString, string quantity)
        {
            // Null levels become empty strings, e.g. Level1 "A" with Level2 null becomes "A" and
            // "".
            var loc1 = string.IsNullOrEmpty(locationString.Level1) == true ? string.Empty : locationString.Level1;
            var loc2 = string.IsNullOrEmpty(locationString.Level2) == true ? string.Empty : locationString.Level2;
            var loc3 = string.IsNullOrEmpty(locationString.Level3) == true ? string.Empty : locationString.Level3;
            var loc4 = string.IsNullOrEmpty(locationString.Level4) == true ? string.Empty : locationString.Level4;
            var loc5 = string.IsNullOrEmpty(locationString.Level5) == true ? string.Empty : locationString.Level5;
            // A new Location is built from the normalised levels, leaving the caller's object
            // unchanged.
            var location = new Location { Level1 = loc1, Level2 = loc2, Level3 = loc3, Level4 = loc4, Level5 = loc5 };
            var source = new Source { Application = "ATw", Mode = "MOVE", BadgeNumber = App.BADGE_NUMBER };
            var tags = new Tags();
            var tagList = new List<Tag>();
            // Each ID becomes its own Tag in input order, duplicates included; an empty list sends
            // a movement with no tags.
            foreach (var tagID in tagIds)
            {
                tagList.Add(new Tag()
                {
                    TagID = tagID
                });
            }

            tags.Tag = tagList;
            var movementItem = new MoveItem { Location = location, Source = source, Tags = tags, Quantity = quantity };
            // The DAO's response is handed back as is, null included, so callers must check
            // MessageStatus and null themselves.
            var result = await this._tagMovementDAO.TagMovement(movementItem);
            if (result != null)
            {
                var success = result.MessageStatus == "OK";
                return result;
            }

            return result;
        }

        /// <summary>
        /// Same payload as TagMovement plus LotStatusCode, sent through the DAO's lot-status
        /// variant.
        /// </summary>
        public async Task<MoveItemResponse> TagMovementWithLotStatus(List<string> tagIds, Location locationString, string quantity, string lotStatus)
        {
            var loc1 = string.IsNullOrEmpty(locationString.Level1) == true ? string.Empty : locationString.Level1;
            var loc2 = string.IsNullOrEmpty(locationString.Level2) == true ? string.Empty : locationString.Level2;
            var loc3 = string.IsNullOrEmpty(locationString.Level3) == true ? string.Empty : locationString.Level3;
            var loc4 = string.IsNullOrEmpty(locationString.Level4) == true ? string.Empty : locationString.Level4;
            var loc5 = string.IsNullOrEmpty(locationString.Level5) == true ? string.Empty : locationString.Level5;
            var location = new Location { Level1 = loc1, Level2 = loc2, Level3 = loc3, Level4 = loc4, Level5 = loc5 };
            var source = new Source { Application = "ATw", Mode = "MOVE", BadgeNumber = App.BADGE_NUMBER };
            var tags = new Tags();
            var tagList = new List<Tag>();
            foreach (var tagID in tagIds)
            {
                tagList.Add(new Tag()
                {
                    TagID = tagID
                });
            }

            tags.Tag = tagList;
            // The lot status string goes through unchecked, so an empty or null code is passed
            // along as given.
            var movementItem = new MoveItemWithLotStatus { Location = location, Source = source, Tags = tags, Quantity = quantity, LotStatusCode = lotStatus };
            var result = await this._tagMovementDAO.TagMovementWithLotStatus(movementItem);
            if (result != null)
            {
                var success = result.MessageStatus == "OK";
                return result;
            }

            return result;
        }
    }
}
