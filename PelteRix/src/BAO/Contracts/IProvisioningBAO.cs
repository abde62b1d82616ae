/*
 * Provisioning contract: saving provisioning data, fetching settings for a host and configuration
 * id, saving, checking and loading MobileDeviceSetting, managing stored server details, and
 * reading Geiger display attributes and search-field selections.
 */
using System.Threading.Tasks;
using PelteRix.Models.Provisioning;
using PelteRix.DB.Models.Server;
using PelteRix.Models.Geiger;
using System.Collections.Generic;

namespace PelteRix.BAO.Contracts
{
    public interface IProvisioningBAO
    {
        Task<bool> SaveProvisioningData(Provisioning provisionigData);
        Task<bool> GetApplicationSettings(string hostName, string configurationID);
        Task<bool> SaveApplicationSettingsAsync(MobileDeviceSetting setting);
        Task<MobileDeviceSetting> CheckApplicationSettings();
        Task<MobileDeviceSetting> LoadSettings();
        Task<bool> DeleteServerDetails();
        Task<bool> SaveServerDetails(ServerDetails record);
        Task<ServerDetails> GetServerDetails();
        Task<List<GeigerDisplayAttribute>> GetGeigerDisplayAttrbutes();
        Task<List<GeigerSearchFieldSelection>> GetGeigerSearchFieldSelections();
    }
}
