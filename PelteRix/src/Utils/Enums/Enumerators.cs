/*
 * Groups enums in one static class: login attempt outcomes, API response formats, synced record
 * statuses and tag info request progress.
 */
namespace PelteRix.Utils.Enums
{
    public static class Enumerators
    {

        public enum LoginAttemptStatus
        {
            Success,
            WrongPassword,
            NoUserFound,
            ErrorOccurred
        }

        public enum ResponseFormat
        {
            Default,
            TSV_LOTSTATUS
        }
        /// <summary>
        /// Same members in the same order as ViewModels.StatusOfObjectID, so their underlying int
        /// values match.
        /// </summary>
        public enum SyncedRecordStatus
        {
        NotFound,
        Found,
        Unexpected,
        Unmapped,
        	TotalExpected
        }

        public enum TagInfoStatus
        {
            InfoNotUpdated,
            InfoRequestSent,
            InfoUpdated
        }

    }
}
