using System;
using PelteRix.Models.DataWedge;
using PelteRix.Models.Encoding;

namespace PelteRix.DS
{
    /// <summary>
    /// A barcode scanner session that reports scans and status changes through events.
    /// </summary>
    public interface IScanner
    {
        //Occurs when data is successfully scanned.
        event EventHandler<StatusEventArgs> OnScanDataCollected;

        //Occures when data scan is failed
        event EventHandler<string> OnStatusChanged;

        //Read scanned data
        void Read();
        
        //Enable scanner session
        void Enable();
        
        //Disable scanner session
        void Disable();
        
        //Method called after scanner data collected
        void OnScan(StatusEventArgs a_args);

        // Method called when scanner status has changed
        void OnStatus(string a_message);

        // Set scanner config
        void SetConfig(IScannerConfig a_config);
    }
}
