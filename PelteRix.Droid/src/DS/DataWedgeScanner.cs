/*
 * Drives a Zebra handheld's imager through DataWedge intents and raises what it reads as .NET
 * events. It is registered as the Xamarin.Forms dependency for IScanner. Commands such as the soft
 * trigger and the decoder switches go out as broadcasts on the DataWedge API action. Scan results
 * come back on ScanAction to the nested receiver, which wraps each one in StatusEventArgs and
 * raises OnScanDataCollected through OnScan.
 */
using System;
using Android.Content;
using PelteRix.DS;
using PelteRix.Models.DataWedge;
using Xamarin.Forms;

[assembly: Dependency(typeof(PelteRix.Droid.DS.DataWedgeScanner))]

namespace PelteRix.Droid.DS
{
    /// <summary>
    /// The handheld's barcode imager through DataWedge: the app's profile sends each scan as a
    /// broadcast with the data and its label type, received while the scanner is enabled.
    /// </summary>
    public class DataWedgeScanner : IScanner
    {
        /// <summary>
        /// Must match the action the DataWedge profile sends results on, because the receiver is
        /// registered for this action only.
        /// </summary>
        public const string ScanAction = "com.pelterix.droid.SCAN";
        public const string DataExtra = "com.symbol.datawedge.data_string";
        public const string LabelTypeExtra = "com.symbol.datawedge.label_type";
        private const string DataWedgeAction = "com.symbol.datawedge.api.ACTION";

        private readonly ScanReceiver _receiver;

        public DataWedgeScanner()
        {
            // One receiver is kept per scanner, so Disable unregisters the same instance that
            // Enable registered.
            _receiver = new ScanReceiver(this);
        }

        public event EventHandler<StatusEventArgs> OnScanDataCollected;
        public event EventHandler<string> OnStatusChanged;

        public void Read()
        {
            // This only starts a scan. The decoded data arrives later through the receiver, and
            // only if Enable has been called.
            Android.App.Application.Context.SendBroadcast(new Intent(DataWedgeAction).PutExtra("com.symbol.datawedge.api.SOFT_SCAN_TRIGGER", "START_SCANNING"));
        }

        public void Enable()
        {
            Android.App.Application.Context.RegisterReceiver(_receiver, new IntentFilter(ScanAction));
            OnStatus("Scanner enabled");
        }

        public void Disable()
        {
            // Android rejects unregistering a receiver that is not registered, so this must follow
            // Enable.
            Android.App.Application.Context.UnregisterReceiver(_receiver);
            OnStatus("Scanner disabled");
        }

        public void OnScan(StatusEventArgs a_args)
        {
            OnScanDataCollected?.Invoke(this, a_args);
        }

        public void OnStatus(string a_message)
        {
            OnStatusChanged?.Invoke(this, a_message);
        }

        public void SetConfig(IScannerConfig a_config)
        {
            var config = a_config as ZebraScannerConfig;
            // Each decoder flag is sent as lower-case text: true becomes "true". If a_config is
            // null or not a ZebraScannerConfig, the ?. chain short-circuits and both extras are
            // null.
            Android.App.Application.Context.SendBroadcast(new Intent(DataWedgeAction)
                .PutExtra("decoder_upce0", config?.IsUPCE0.ToString().ToLower())
                .PutExtra("decoder_upce1", config?.IsUPCE1.ToString().ToLower()));
        }

        private class ScanReceiver : BroadcastReceiver
        {
            private readonly DataWedgeScanner _scanner;

            public ScanReceiver(DataWedgeScanner scanner)
            {
                _scanner = scanner;
            }

            public override void OnReceive(Context context, Intent intent)
            {
                // An extra that is absent reads as null, so the event args may carry null data or
                // a null label type.
                _scanner.OnScan(new StatusEventArgs(intent.GetStringExtra(DataExtra), intent.GetStringExtra(LabelTypeExtra)));
            }
        }
    }
}
