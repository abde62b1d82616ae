/*
 * Outcome of an HTTP call with fixed values: Ok is 0, Error 1, Timeout 2.
 */
namespace PelteRix.Models
{
    public enum HttpServiceResultStatus
    {
        Ok = 0,
        Error = 1,
        Timeout = 2
    }
}
