/*
 * Holds one alert text: scanned tags could not be resolved against the server and must be verified
 * before the session can be committed.
 */
namespace PelteRix.Constants
{
    public static class AppConstant
    {
        public const string PendingTagsQueueResolvingAlertMessage = "During the inventory count RFID tagged items were scanned and could not be resolved against the PelteRix server, therefore the mapping status could not be validated.This usually happens if there are communication issues between this mobile device and PelteRix during the count.Before the session can be committed these items must be verified.";
    }
}
