/*
 * Compares dotted version strings numerically with System.Version.
 */
using System;

namespace PelteRix.Utils
{
    public static class VersionChecker
    {
        /// <summary>
        /// True when current is at least required; e.g. "1.10" against "1.9" gives true. Malformed
        /// input throws.
        /// </summary>
        public static bool AtRequiredVersion(string currentVersion, string requiredVersion)
        {
            Version v1 = new Version(requiredVersion);
            Version v2 = new Version(currentVersion);

            if (v2.CompareTo(v1) >= 0)
            {
                return true;   
            }
            else
            {
                return false;
            }
        }
    }
}
