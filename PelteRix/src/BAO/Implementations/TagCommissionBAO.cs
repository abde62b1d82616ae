/*
 * Turns user searches into pick-list rows and builds the query strings that commission RFID tags
 * to assets, products, locations and employees, handing each string to the tag commission DAO.
 * GetListItems routes a search to a per-type builder that fills a shared list; the Commission
 * methods fill location, lot, quantity and flag placeholders in a template whose prefix follows
 * App.APP_USE_EF_APIS. EncodedTagID optionally writes a freshly issued tag ID onto the physical
 * tag before commissioning. It then records the old-to-new mapping both in the local scan store
 * and in App.APP_ENCODED_TAGS.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using PelteRix.BAO.Contracts;
using PelteRix.DAO.Contracts;
using PelteRix.DS;
using PelteRix.Models.Assets;
using PelteRix.Models.Encoding;
using PelteRix.Models.ListItem;
using PelteRix.Models.LotStatus;
using PelteRix.Models.Products;
using PelteRix.Models.Provisioning;
using PelteRix.Models.TagMovements;
using Xamarin.Forms;

namespace PelteRix.BAO.Implementations
{
    /// <summary>
    /// The tag commission bao.
    /// </summary>
    public class TagCommissionBAO : ITagCommissionBAO
    {
        /// <summary>
        /// Performs the remote lookups and sends the finished commission query strings.
        /// </summary>
        private readonly ITagCommissionDAO _iTagCommissionDAO;
        private readonly IProvisioningBAO _iProvisioningBAO;
        /// <summary>
        /// Used only by EncodedTagID to swap the old tag ID for the newly written one in the local
        /// scan data.
        /// </summary>
        private readonly IScanTagsRFIdBAO _iScanTagsRFIdBAO;

        /// <summary>
        /// Initializes a new instance of the <see cref="TagCommissionBAO"/> class.
        /// </summary>
        /// <param name="iTagCommissionDAO">
        /// The i tag commission dao.
        /// </param>
        public TagCommissionBAO(
            ITagCommissionDAO iTagCommissionDAO,
            IProvisioningBAO iProvisioningBAO,
            IScanTagsRFIdBAO iScanTagsRFIdBAO)
        {
            _iTagCommissionDAO = iTagCommissionDAO;
            _iProvisioningBAO = iProvisioningBAO;
            _iScanTagsRFIdBAO = iScanTagsRFIdBAO;
        }

        /// <summary>
        /// The get list items.
        /// </summary>
        /// <param name="searchString">
        /// The search string.
        /// </param>
        /// <param name="itemType">
        /// The item type.
        /// </param>
        /// <returns>
        /// The <see cref="Task"/>.
        /// </returns>
        public async Task<List<ListItem>> GetListItems(string searchString, string itemType)
        {
            var listItems = new List<ListItem>();
            // Matching is exact and case-sensitive, so "LotStatus" must arrive in that mixed case;
            // null or any unlisted type reaches the default branch and yields an empty list.
            switch (itemType)
            {
                case "PRODUCT":
                    return await this.GetProductListItems(searchString, listItems);
                // Both location keys produce identical results, since neither passes a flag that
                // would set them apart.
                case "LOCATION":
                    return await this.GeLocationListItems(searchString, listItems);
                case "LOCATION_ONLY_LIST":
                    return await this.GeLocationListItems(searchString, listItems);
                case "ASSET":
                    return await this.GeAssetListItems(searchString, listItems);
                case "LotStatus":
                    return await this.GeLotStatusListItems(searchString, listItems);
                default:
                    return listItems;
            }
        }

        /// <summary>
        /// The get product list items.
        /// </summary>
        /// <param name="searchString">
        /// The search string.
        /// </param>
        /// <param name="listItems">
        /// The list items.
        /// </param>
        /// <returns>
        /// The <see cref="Task"/>.
        /// </returns>
        private async Task<List<ListItem>> GetProductListItems(string searchString, List<ListItem> listItems)
        {
            // Filtering by searchString is left to the DAO; every returned product becomes one
            // row.
            var products = await this._iTagCommissionDAO.GetProductList(searchString);
            foreach (var p in products)
            {
                // With the PartID setting on and PartID "P9", name "Widget" and Item "W1" give
                // "Widget - (P9)"; if PartID is empty, or the setting is off, the text is "Widget
                // -  (W1)", with two spaces before the parenthesis.
                listItems.Add(new ListItem()
                {
                    ItemKey = p.Item,
                    ItemText = App.APP_SETTING_USE_PARTID
                                          ? (string.IsNullOrEmpty(p.PartID) == true
                                                    ? p.ItemName + " -  (" + p.Item + ")"
                                                    : p.ItemName + " - (" + p.PartID + ")")
                                          : p.ItemName + " -  (" + p.Item + ")",
                    ItemType = "PRODUCT",
                });
            }

            return listItems;
        }

        /// <summary>
        /// The get location list items.
        /// </summary>
        /// <param name="searchString">
        /// The search string.
        /// </param>
        /// <param name="listItems">
        /// The list items.
        /// </param>
        /// <returns>
        /// The <see cref="Task"/>.
        /// </returns>
        private async Task<List<ListItem>> GeLocationListItems(string searchString, List<ListItem> listItems)
        {
            // The whole location list is fetched and filtered locally, so searchString must not be
            // null; an empty search matches every location because Contains("") is true.
            var locations = await this._iTagCommissionDAO.GetLocationList();
            foreach (var l in locations.Location)
            {
                // Case-insensitive substring match on PrimaryLocation only; the Description
                // becomes the key, so two rows can share text yet carry different keys.
                if (l.PrimaryLocation.ToLower().Contains(searchString.ToLower()))
                {
                    listItems.Add(new ListItem()
                    {
                        ItemKey = l.Description,
                        ItemText = l.PrimaryLocation,
                        ItemType = "LOCATION",
                    });
                }
            }

            return listItems;
        }

        /// <summary>
        /// The get asset list items.
        /// </summary>
        /// <param name="searchString">
        /// The search string.
        /// </param>
        /// <param name="listItems">
        /// The list items.
        /// </param>
        /// <returns>
        /// The <see cref="Task"/>.
        /// </returns>
        private async Task<List<ListItem>> GeAssetListItems(string searchString, List<ListItem> listItems)
        {
            // Server-side search first, then an optional second filter from the app-wide
            // App.ASSET_FILTER_TEXT.
            var assets = await this._iTagCommissionDAO.GetAssetList(searchString);
            if (!string.IsNullOrEmpty(App.ASSET_FILTER_TEXT))
            {
                // While that filter is set, assets without a serial number are dropped outright;
                // the match is case-insensitive and substring-based.
                assets = assets.Where(x => !string.IsNullOrEmpty(x.SerialNumber) && x.SerialNumber.ToLower().Contains(App.ASSET_FILTER_TEXT.ToLower())).ToList();
            }

            foreach (var a in assets)
            {
                var serialNumber = string.Empty;
                if (!string.IsNullOrEmpty(a.SerialNumber))
                {
                    // Serial "S1", name "Pump", asset "A7" and Item "I2" yield "(Serial# S1) Pump
                    // - A7 (I2)"; without a serial the prefix disappears entirely.
                    serialNumber = "(Serial# " + a.SerialNumber + ") ";
                }

                listItems.Add(new ListItem()
                {
                    ItemKey = a.AssetID,
                    ItemText = App.APP_SETTING_USE_PARTID
                                          ? (string.IsNullOrEmpty(a.PartID) == true
                                                    ? serialNumber + a.ItemName + " - " + a.AssetID + " (" + a.Item + ")"
                                                    : serialNumber + a.ItemName + " - " + a.AssetID + " (" + a.PartID + ")")
                                          : serialNumber + a.ItemName + " - " + a.AssetID + " (" + a.Item + ")",
                    ItemType = "ASSET",
                    ItemBackgroundColor = string.IsNullOrEmpty(a.TagID) ? Color.White : Color.LightGray,
                });
            }

            return listItems;
        }

        /// <summary>
        /// The get lot status list items.
        /// </summary>
        /// <param name="searchString">
        /// The search string.
        /// </param>
        /// <param name="listItems">
        /// The list items.
        /// </param>
        /// <returns>
        /// The <see cref="Task"/>.
        /// </returns>
        private async Task<List<ListItem>> GeLotStatusListItems(string searchString, List<ListItem> listItems)
        {
            var lotStatus = await this._iTagCommissionDAO.GetLotStatus();
            foreach (var l in lotStatus.LotStatus)
            {
                // Same case-insensitive filter as locations, applied to the status text; the
                // status key is what the row carries as its ItemKey.
                if (l.Value.ToLower().Contains(searchString.ToLower()))
                {
                    listItems.Add(new ListItem()
                    {
                        ItemKey = l.Key,
                        ItemText = l.Value,
                        ItemType = "LotStatus",
                    });
                }
            }

            return listItems;
        }

        /// <summary>
        /// The commission asset tag.
        /// </summary>
        /// <param name="tagID">
        /// The tag id.
        /// </param>
        /// <param name="assetID">
        /// The asset id.
        /// </param>
        /// <param name="location">
        /// The location.
        /// </param>
        /// <param name="quantity">
        /// The quantity.
        /// </param>
        /// <returns>
        /// The <see cref="Task"/>.
        /// </returns>
        public async Task<CommissionResponseMessage> CommissionAssetTag(string tagID, string assetID, Location location, string quantity)
        {
            var loc1 = string.Empty;
            var loc2 = string.Empty;
            var loc3 = string.Empty;
            var loc4 = string.Empty;
            var loc5 = string.Empty;
            // Location levels are sent only when inventory commissioning is allowed; otherwise all
            // five stay empty, and location is never read, so it may then be null.
            if (App.APP_IS_INVENTORY_COMMISSIONING_ALLOWED)
            {
                loc1 = string.IsNullOrEmpty(location.Level1) == true ? string.Empty : location.Level1;
                loc2 = string.IsNullOrEmpty(location.Level2) == true ? string.Empty : location.Level2;
                loc3 = string.IsNullOrEmpty(location.Level3) == true ? string.Empty : location.Level3;
                loc4 = string.IsNullOrEmpty(location.Level4) == true ? string.Empty : location.Level4;
                loc5 = string.IsNullOrEmpty(location.Level5) == true ? string.Empty : location.Level5;
            }

            // Both templates carry the same query and differ only in the endpoint prefix; the lot
            // and lot-code fields are fixed empty for assets.
            var stringBuilder = new StringBuilder(
                App.APP_USE_EF_APIS
                ? "/ef/api/v1/jsm/proxy?RFDMAPITEMTOTAG+RFDEXEC(ASSET)+RFDASSTID({ASSET})+RFDTAGID({TAGID})+RFDLVL1({RFDLVL1})+RFDLVL2({RFDLVL2})+RFDLVL3({RFDLVL3})+RFDLVL4({RFDLVL4})+RFDLVL5({RFDLVL5})+RFDLOCLOT()+RFDLTCODE()+RFDQTY1({RFDQTY1})+RFDUPDINV({RFDUPDINV})+RFDLHAPPL(AT)+RFDLHMODE(NEW)"
                : "/cgi-bin-jsmdirect/jsmdirect.exe?RFDMAPITEMTOTAG+RFDEXEC(ASSET)+RFDASSTID({ASSET})+RFDTAGID({TAGID})+RFDLVL1({RFDLVL1})+RFDLVL2({RFDLVL2})+RFDLVL3({RFDLVL3})+RFDLVL4({RFDLVL4})+RFDLVL5({RFDLVL5})+RFDLOCLOT()+RFDLTCODE()+RFDQTY1({RFDQTY1})+RFDUPDINV({RFDUPDINV})+RFDLHAPPL(AT)+RFDLHMODE(NEW)");
            // StringBuilder.Replace replaces every occurrence, so each placeholder must appear
            // only where its value belongs.
            stringBuilder.Replace("{ASSET}", assetID);
            stringBuilder.Replace("{TAGID}", tagID);
            stringBuilder.Replace("{RFDLVL1}", loc1);
            stringBuilder.Replace("{RFDLVL2}", loc2);
            stringBuilder.Replace("{RFDLVL3}", loc3);
            stringBuilder.Replace("{RFDLVL4}", loc4);
            stringBuilder.Replace("{RFDLVL5}", loc5);
            stringBuilder.Replace("{RFDQTY1}", quantity);
            // The update-inventory flag follows the same setting that decided whether location
            // levels were filled, keeping the two consistent.
            stringBuilder.Replace("{RFDUPDINV}", App.APP_IS_INVENTORY_COMMISSIONING_ALLOWED ? "Y" : "N");
            return await this._iTagCommissionDAO.CommissionTag(stringBuilder.ToString());
        }

        /// <summary>
        /// The encoded tag id asset.
        /// </summary>
        /// <param name="tagID">
        /// The tag id.
        /// </param>
        /// <returns>
        /// The <see cref="Task"/>.
        /// </returns>
        public async Task<EncodeResult> EncodedTagID(string tagID, MobileDeviceSetting settings)
        {
            // Encoding runs only when settings exist, encoding on commission is enabled, and a
            // reader is connected; the outcome is always an EncodeResult.
            if (settings != null && Convert.ToBoolean(settings.EncodeWhenCommissioning) && App.IS_READER_CONNECTED)
            {
                // The counter ID picks which server-side sequence supplies the next tag ID, e.g.
                // ID "7" gives "/ef/api/v1/commissioning/next-tag/7".
                var counterID = settings.EncodingCounter.ID;

                var nextTagUrl = "/ef/api/v1/commissioning/next-tag/{id}".Replace("{id}", counterID);

                string updatedTagID;
                try
                {
                    // A failed fetch returns before anything is written to the tag, leaving the
                    // physical tag and local data untouched.
                    updatedTagID = await _iTagCommissionDAO.FetchNewTagIDEnconding(nextTagUrl);
                }
                catch (Exception exception)
                {
                    return EncodeResult.Fail(
                        tagID,
                        EncodeErrorType.NextTagIdFetchFailed,
                        exception.Message);
                }

                // The new ID is written into the EPC memory bank of the tag currently read as
                // tagID; a failed write returns the reader's error details with the original
                // tagID.
                var writeResult = DependencyService
                    .Get<IReaderModel>()
                    .AccessOperationsWriteClicked(tagID, string.Empty, Com.Zebra.Rfid.Api3.MEMORY_BANK.MemoryBankEpc, 2, updatedTagID);

                if (!writeResult.Success)
                {
                    return EncodeResult.Fail(
                        tagID,
                        writeResult.ErrorType,
                        writeResult.RawReason,
                        writeResult.Rssi,
                        writeResult.TargetSeen,
                        writeResult.DetectedTagId);
                }

                // Runs only after a successful write, so the local store is switched to an ID the
                // tag now really holds.
                var replaceTagIdResult = await _iScanTagsRFIdBAO.ReplaceTagId(new EncodedTagMap
                {
                    ExistingTagID = tagID,
                    UpdatedTagID = updatedTagID
                });

                // At this point the tag already carries the new ID, so this failure means the
                // physical tag and local data disagree.
                if (!replaceTagIdResult)
                {
                    return EncodeResult.Fail(
                        tagID,
                        EncodeErrorType.DatabaseUpdateFailed,
                        "Tag written but local update failed.");
                }

                // Ensures the shared list exists before the mapping is appended.
                if (App.APP_ENCODED_TAGS == null || App.APP_ENCODED_TAGS == null || App.APP_ENCODED_TAGS.Count == 0)
                {
                    App.APP_ENCODED_TAGS = new List<EncodedTagMap>();
                }

                App.APP_ENCODED_TAGS.Add(new EncodedTagMap()
                {
                    ExistingTagID = tagID,
                    UpdatedTagID = updatedTagID
                });

                // The toast is marshalled onto the UI thread because this method may resume on a
                // background thread after the awaits.
                Device.BeginInvokeOnMainThread(() => DependencyService.Get<IToast>().SuccessShowLong(updatedTagID + " Encoded Successfully"));
                return EncodeResult.Ok(updatedTagID);
            }

            // Encoding requested without a connected reader fails instead of silently keeping the
            // old ID.
            if (settings != null && Convert.ToBoolean(settings.EncodeWhenCommissioning) && !App.IS_READER_CONNECTED)
            {
                return EncodeResult.Fail(
                    tagID,
                    EncodeErrorType.ReaderNotConnected,
                    "No active connection with reader.");
            }

            // With encoding off or no settings, the original tag ID passes through unchanged.
            return EncodeResult.Ok(tagID);
        }

        /// <summary>
        /// The commission product tag.
        /// </summary>
        /// <param name="tagID">
        /// The tag id.
        /// </param>
        /// <param name="productID">
        /// The product id.
        /// </param>
        /// <param name="lotNumber">
        /// The lot number.
        /// </param>
        /// <param name="lotStatus">
        /// The lot status.
        /// </param>
        /// <param name="location">
        /// The location.
        /// </param>
        /// <param name="quantity">
        /// The quantity.
        /// </param>
        /// <param name="containerID">
        /// The container ID
        /// </param>
        /// <returns>
        /// The <see cref="Task"/>.
        /// </returns>
        public async Task<CommissionResponseMessage> CommissionProductTag(
            string tagID,
            string productID,
            string lotNumber,
            string lotStatus,
            Location location,
            string quantity,
            string containerID)
        {
            var tagsMapped = string.Empty;
            // containerID must be non-null because Trim is called on it; a blank or whitespace
            // value skips the container mapping.
            if (!string.IsNullOrEmpty(containerID.Trim()))
            {
                var stringBuilder = new StringBuilder(
                    App.APP_USE_EF_APIS
                    ? "/ef/api/v1/jsm/proxy?RFDMAPTAGSTOBIN+RFDEXEC(MAPBIN)+RFDBINID({RFDBINID})+RFDBINOVR({RFDBINOVR})"
                    : "/cgi-bin-jsmdirect/jsmdirect.exe?RFDMAPTAGSTOBIN+RFDEXEC(MAPBIN)+RFDBINID({RFDBINID})+RFDBINOVR({RFDBINOVR})");
                stringBuilder.Replace("{RFDBINID}", containerID);
                stringBuilder.Replace("{RFDBINOVR}", "Y");
                // The container mapping is sent first, with override fixed to "Y", and the tag ID
                // travels beside the query.
                CommissionResponseMessage mapContainerCommissionResponse = await this._iTagCommissionDAO.MapContainer(stringBuilder.ToString(), tagID);
                // A null response or a status lacking the success phrase only raises an error
                // toast; product commissioning below still goes ahead.
                if (mapContainerCommissionResponse == null || mapContainerCommissionResponse.Status.Contains("TAGIDS HAVE BEEN SUCCESSFULLY MAPPED TO") == false)
                {
                    DependencyService.Get<IToast>().ErrorShowLong("FAILED TO MAP TAGID WITH CONTAINERID");
                }
            }

            var loc1 = string.Empty;
            var loc2 = string.Empty;
            var loc3 = string.Empty;
            var loc4 = string.Empty;
            var loc5 = string.Empty;
            // As for assets, location levels and the update-inventory flag both follow the
            // inventory commissioning setting.
            if (App.APP_IS_INVENTORY_COMMISSIONING_ALLOWED)
            {
                loc1 = string.IsNullOrEmpty(location.Level1) == true ? string.Empty : location.Level1;
                loc2 = string.IsNullOrEmpty(location.Level2) == true ? string.Empty : location.Level2;
                loc3 = string.IsNullOrEmpty(location.Level3) == true ? string.Empty : location.Level3;
                loc4 = string.IsNullOrEmpty(location.Level4) == true ? string.Empty : location.Level4;
                loc5 = string.IsNullOrEmpty(location.Level5) == true ? string.Empty : location.Level5;
            }

            var stringBuilder2 = new StringBuilder(
                App.APP_USE_EF_APIS
                ? "/ef/api/v1/jsm/proxy?RFDMAPITEMTOTAG+RFDIID({RFDIID})+RFDTAGID({RFDTAGID})+RFDLVL1({RFDLVL1})+RFDLVL2({RFDLVL2})+RFDLVL3({RFDLVL3})+RFDLVL4({RFDLVL4})+RFDLVL5({RFDLVL5})+RFDLOCLOT({RFDLOCLOT})+RFDLTCODE({RFDLTCODE})+RFDQTY1({RFDQTY1})+RFDUPDINV({RFDUPDINV})+RFDLHAPPL(AT)+RFDLHMODE(NEW)"
                : "/cgi-bin-jsmdirect/jsmdirect.exe?RFDMAPITEMTOTAG+RFDIID({RFDIID})+RFDTAGID({RFDTAGID})+RFDLVL1({RFDLVL1})+RFDLVL2({RFDLVL2})+RFDLVL3({RFDLVL3})+RFDLVL4({RFDLVL4})+RFDLVL5({RFDLVL5})+RFDLOCLOT({RFDLOCLOT})+RFDLTCODE({RFDLTCODE})+RFDQTY1({RFDQTY1})+RFDUPDINV({RFDUPDINV})+RFDLHAPPL(AT)+RFDLHMODE(NEW)");
            // The product ID fills the item field; lot number, lot status code and quantity fill
            // their own placeholders without further checks.
            stringBuilder2.Replace("{RFDIID}", productID);
            stringBuilder2.Replace("{RFDTAGID}", tagID);
            stringBuilder2.Replace("{RFDLVL1}", loc1);
            stringBuilder2.Replace("{RFDLVL2}", loc2);
            stringBuilder2.Replace("{RFDLVL3}", loc3);
            stringBuilder2.Replace("{RFDLVL4}", loc4);
            stringBuilder2.Replace("{RFDLVL5}", loc5);
            stringBuilder2.Replace("{RFDLOCLOT}", lotNumber);
            stringBuilder2.Replace("{RFDLTCODE}", lotStatus);
            stringBuilder2.Replace("{RFDQTY1}", quantity);
            stringBuilder2.Replace("{RFDUPDINV}", App.APP_IS_INVENTORY_COMMISSIONING_ALLOWED ? "Y" : "N");

            return await this._iTagCommissionDAO.CommissionTag(stringBuilder2.ToString());
        }

        /// <summary>
        /// The commission location tag.
        /// </summary>
        /// <param name="tagID">
        /// The tag id.
        /// </param>
        /// <param name="location">
        /// The location.
        /// </param>
        /// <returns>
        /// The <see cref="Task"/>.
        /// </returns>
        public async Task<CommissionResponseMessage> CommissionLocationTag(string tagID, Location location)
        {
            // Location tags always send all five levels whatever the inventory setting, so
            // location must be non-null here.
            var loc1 = string.IsNullOrEmpty(location.Level1) == true ? string.Empty : location.Level1;
            var loc2 = string.IsNullOrEmpty(location.Level2) == true ? string.Empty : location.Level2;
            var loc3 = string.IsNullOrEmpty(location.Level3) == true ? string.Empty : location.Level3;
            var loc4 = string.IsNullOrEmpty(location.Level4) == true ? string.Empty : location.Level4;
            var loc5 = string.IsNullOrEmpty(location.Level5) == true ? string.Empty : location.Level5;
            // Update-inventory is fixed to "Y" in the template itself, so no flag is substituted
            // for location tags.
            var stringBuilder1 = new StringBuilder(
                App.APP_USE_EF_APIS
                ? "/ef/api/v1/jsm/proxy?RFDMAPITEMTOTAG+RFDIID({RFDIID})+RFDTAGID({RFDTAGID})+RFDLVL1({RFDLVL1})+RFDLVL2({RFDLVL2})+RFDLVL3({RFDLVL3})+RFDLVL4({RFDLVL4})+RFDLVL5({RFDLVL5})+RFDLOCLOT({RFDLOCLOT})+RFDLTCODE({RFDLTCODE})+RFDQTY1({RFDQTY1})+RFDUPDINV(Y)+RFDLHAPPL(AT)+RFDLHMODE(NEW)"
                : "/cgi-bin-jsmdirect/jsmdirect.exe?RFDMAPITEMTOTAG+RFDIID({RFDIID})+RFDTAGID({RFDTAGID})+RFDLVL1({RFDLVL1})+RFDLVL2({RFDLVL2})+RFDLVL3({RFDLVL3})+RFDLVL4({RFDLVL4})+RFDLVL5({RFDLVL5})+RFDLOCLOT({RFDLOCLOT})+RFDLTCODE({RFDLTCODE})+RFDQTY1({RFDQTY1})+RFDUPDINV(Y)+RFDLHAPPL(AT)+RFDLHMODE(NEW)");
            // The literal "LOC_TAG" stands in the item field, since a location tag has no product.
            stringBuilder1.Replace("{RFDIID}", "LOC_TAG");
            stringBuilder1.Replace("{RFDTAGID}", tagID);
            stringBuilder1.Replace("{RFDLVL1}", loc1);
            stringBuilder1.Replace("{RFDLVL2}", loc2);
            stringBuilder1.Replace("{RFDLVL3}", loc3);
            stringBuilder1.Replace("{RFDLVL4}", loc4);
            stringBuilder1.Replace("{RFDLVL5}", loc5);
            // Lot number, lot code and quantity are blanked, leaving no placeholder text in the
            // query sent.
            stringBuilder1.Replace("{RFDLOCLOT}", string.Empty);
            stringBuilder1.Replace("{RFDLTCODE}", string.Empty);
            stringBuilder1.Replace("{RFDQTY1}", string.Empty);

            return await this._iTagCommissionDAO.CommissionTag(stringBuilder1.ToString());
        }

        /// <summary>
        /// The commission employee tag.
        /// </summary>
        /// <param name="tagID">
        /// The tag id.
        /// </param>
        /// <param name="empUniqueID">
        /// The emp unique id.
        /// </param>
        /// <returns>
        /// The <see cref="Task"/>.
        /// </returns>
        public async Task<CommissionResponseMessage> CommissionEmployeeTag(string tagID, string empUniqueID)
        {
            // Employee commissioning sends only the employee's unique ID and the tag ID, without
            // location, lot or quantity fields.
            var stringBuilder1 = new StringBuilder(
                App.APP_USE_EF_APIS
                ? "/ef/api/v1/jsm/proxy?RFDMAPITEMTOTAG+RFDEXEC(EMPLOYEE)+RFDIID({EMPUniqueID})+RFDTAGID({TagID})"
                : "/cgi-bin-jsmdirect/jsmdirect.exe?RFDMAPITEMTOTAG+RFDEXEC(EMPLOYEE)+RFDIID({EMPUniqueID})+RFDTAGID({TagID})");
            stringBuilder1.Replace("{EMPUniqueID}", empUniqueID);
            stringBuilder1.Replace("{TagID}", tagID);

            return await this._iTagCommissionDAO.CommissionTag(stringBuilder1.ToString());
        }
    }
}
