/*
 * Analytics constants: an error-reporting DSN and the labels for decrement, increment and
 * new-value events; the last label contains a space.
 */
namespace PelteRix.Constants
{
    public static class AnalyticsConstants
    {
        public const string RavenDsn = "https://YOUR_SENTRY_KEY@YOUR_SENTRY_ORG.ingest.sentry.io/YOUR_SENTRY_PROJECT_ID";
        public const string Decrement = "Decrement";
        public const string Increment = "Increment";
        public const string NewValue = "New Value";
    }
}
