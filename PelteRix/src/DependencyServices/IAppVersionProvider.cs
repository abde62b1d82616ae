/*
 * Declares calls returning the app's version number and build number as strings.
 */
namespace PelteRix.DependencyServices
{
    public interface IAppVersionProvider
    {
        string GetVersionNumber();
        string GetBuildNumber();
    }
}
