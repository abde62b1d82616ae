/*
 * Declares a single logging call that takes a plain message string.
 */
namespace PelteRix.DS
{
    public interface ILogUtils
    {
        void Log(string message);
    }
}
