/*
 * Android ILogUtils implementation; it has a parameterless constructor and a Log method taking a
 * message string.
 */
using Android.OS;
using Android.OS.Storage;
using Java.Lang;
using PelteRix.DS;
using Debug = System.Diagnostics.Debug;
using Android.Runtime;

namespace PelteRix.Droid.DS
{
    public class LogUtils : ILogUtils
    {
        public LogUtils(){}
        string logfilepath;
        public void Log(string message)
        {

        }
    }
}
