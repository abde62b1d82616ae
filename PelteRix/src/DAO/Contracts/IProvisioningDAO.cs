/*
 * Declares the asynchronous contract for device provisioning: saving scanned provisioning data,
 * fetching mobile device settings from a URL and storing them as local application settings,
 * managing stored server details, and loading Geiger display attributes and search fields.
 */
using DBModels = PelteRix.DB.Models;
using PelteRix.Models.Provisioning;
using System.Threading.Tasks;
using PelteRix.DB.Models;
using System.Collections.Generic;
using PelteRix.Models.Geiger;
using PelteRix.DB.Models.ApplicationSettings;

namespace PelteRix.DAO.Contracts
{
	public interface IProvisioningDAO
	{

		Task<bool> SaveProvisioningData(DBModels.ScannedItems provisioning);

		Task<MobileDeviceSetting> GetApplicationSettingsAsync(string urlString);

		Task<DBModels.ApplicationSettings.ApplicationSettings> FindApplicationSettingsAsync();

		Task<bool> DeleteApplicationSettings();

		/// <summary>
		/// Accepts the same MobileDeviceSetting type that GetApplicationSettingsAsync returns, and
		/// yields the database ApplicationSettings model.
		/// </summary>
		Task<DBModels.ApplicationSettings.ApplicationSettings> SaveApplicationSettingsAsync(MobileDeviceSetting settings);

		Task<bool> DeleteServerDetails();

		Task<bool> SaveServerDetails(DBModels.Server.ServerDetails record);

		Task<DBModels.Server.ServerDetails> GetServerDetails();

		Task<List<GeigerDisplayAttribute>> GetGeigerDisplayAttributesAsync();

		Task<List<GeigerSearchField>> GetGeigerSearchFieldsAsync();
	
	}
}
