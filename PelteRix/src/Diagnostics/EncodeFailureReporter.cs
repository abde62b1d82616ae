using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using MvvmCross;
using PelteRix.Models.Encoding;
using PelteRix.Repository.Contracts;

namespace PelteRix.Diagnostics
{
    /// <summary>
    /// Best-effort, fire-and-forget Encode-failure telemetry.
    /// Never reads or throws back into the caller's encode-result UI flow - any failure here
    /// (payload build, connectivity, transport) is swallowed silently.
    /// </summary>
    public static class EncodeFailureReporter
    {
        public static void Report(
            EncodeErrorType errorType,
            string rawReason,
            string tagType,
            string originalTagId,
            int? rssi = null,
            bool? targetSeen = null,
            string detectedTagId = null)
        {
            // The outer catch covers building the payload and scheduling the task. Send errors are
            // caught inside the task.
            try
            {
                // Built on the caller's thread, so the timestamp and device and reader fields
                // reflect the moment Report was called, not when the send happens.
                var payload = new
                {
                    type = "encode-failure",
                    occurredAtUtc = DateTime.UtcNow.ToString("o"),

                    // Person / device context
                    employeeId = App.LOGGEDIN_EMPLOYEE_ID,
                    deviceId = App.DEVICE_ID,
                    deviceModel = DeviceInfo.Model,
                    deviceManufacturer = DeviceInfo.Manufacturer,
                    platform = DeviceInfo.Platform.ToString(),
                    osVersion = DeviceInfo.VersionString,

                    // App version/build
                    appVersion = AppInfo.VersionString,
                    appBuild = App.ACTUAL_EF_VERSION,

                    // Network context
                    networkAccess = Connectivity.NetworkAccess.ToString(),

                    // Reader / commissioning context
                    commissioningDeviceId = App.APP_SETTING_DEVICEID,
                    readerModel = App.READER_MODEL,
                    readerConnectionType = App.READER_CONNECTION_TYPE,
                    readerTransmissionPower = App.READER_TRANSMISSION_POWER,

                    // Encode context
                    tagType,
                    originalTagId,
                    encodeErrorType = errorType.ToString(),
                    rawReason,

                    // Write-quality indicators
                    rssi,
                    targetSeen,
                    detectedTagId
                };

                // Not awaited: Report returns at once and the task is discarded. App.API_BASE_URL
                // is read inside the task, at send time.
                Task.Run(async () =>
                {
                    try
                    {
                        // Resolved inside the task, so a missing registration drops only this
                        // report.
                        var repository = Mvx.IoCProvider.Resolve<IApisRepository>();
                        // Report by default and send asynchronously (fire-and-forget).
                        await repository.PostJsonAsync<object, object>(
                            App.API_BASE_URL + "/ef/api/v2/rfddtag",
                            payload);
                    }
                    catch
                    {
                        // Transport failure - this diagnostic is non-critical, drop it.
                    }
                });
            }
            catch
            {
                // Never let diagnostics crash/interrupt the app UI flow.
            }
        }
    }
}
