/*
 * Declares scanner handling: setting up and resetting an SDK handler for a host, connecting by
 * scanner ID, disconnecting, and reporting connection state, name and firmware version.
 */
using PelteRix.Models.DataWedge;

namespace PelteRix.DS
{
    public interface IScannerModel
    {
        bool IsConnected { get; }
        string DeviceName { get; }
        string GetFWVersion { get; }
        void SetupSDKHandler(string hostName, bool btEnabled);
        void ConnectScanner(int scannerID);
        void DisconnectScanner(string hostName);
        void ResetSDKHandler();
    }
}
