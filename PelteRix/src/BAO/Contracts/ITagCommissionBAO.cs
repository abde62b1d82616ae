/*
 * Tag commissioning contract: searching list items by text and item type, mapping a tag to an
 * asset, employee, product or location, and getting an encoded tag ID from device settings.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using PelteRix.Models.Assets;
using PelteRix.Models.Encoding;
using PelteRix.Models.ListItem;
using PelteRix.Models.Locations;
using PelteRix.Models.Provisioning;
using PelteRix.Models.ScannedTags;
using PelteRix.Models.TagMovements;
using Location = PelteRix.Models.TagMovements.Location;

namespace PelteRix.BAO.Contracts
{
    public interface ITagCommissionBAO
    {
        Task<List<ListItem>> GetListItems(string searchString, string itemType);
        /// <summary>
        /// Quantity is a string here and in CommissionProductTag, not a number.
        /// </summary>
        Task<CommissionResponseMessage> CommissionAssetTag(string tagID, string assetID, Location location, string quantity);
        Task<CommissionResponseMessage> CommissionEmployeeTag(string tagID, string empUniqueID);
        Task<CommissionResponseMessage> CommissionProductTag(string tagID, string productID, string lotNumber, string lotStatus, Location location, string quantity, string containerID);
        Task<CommissionResponseMessage> CommissionLocationTag(string tagID, Location location);
        Task<EncodeResult> EncodedTagID(string tagID, MobileDeviceSetting settings);
    }
}
