/*
 * Registers the app's services with the MvvmCross IoC container, mapping each interface to one
 * implementation grouped by feature: utilities, storage, and a data-access and business pair per
 * feature. Almost every mapping uses RegisterType, so each resolve builds a fresh instance and
 * fills its constructor parameters from the container. The SQLite repository is the exception: it
 * is constructed once, at registration, and shared. This must run before anything resolves these
 * interfaces.
 */
using Microcharts;
using Microcharts.Forms;
using MvvmCross;
using MvvmCross.IoC;
using MvvmCross.Plugin.Messenger;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using PelteRix.BAO.Implementations;
using PelteRix.ViewModels;
using Xamarin.Essentials;
using PelteRix.Utils.Contracts;
using PelteRix.Utils.Implementations;
using PelteRix.Repository.Contracts;
using PelteRix.Repository.Implementations;
using PelteRix.DAO.Contracts;
using PelteRix.DAO.Implementations;
using PelteRix.BAO.Contracts;
using Plugin.Settings;
using Plugin.Settings.Abstractions;
using Plugin.Connectivity.Abstractions;
using Plugin.Connectivity;

namespace PelteRix.Bootstrap
{
    public class AppContainer
    {

        /// <summary>
        /// Order among the RegisterType lines doesn't matter, since dependencies are resolved only
        /// when an instance is requested. The singleton line builds SQLliteRepository immediately,
        /// so whatever its constructor needs must already be registered above it.
        /// </summary>
        public static void RegisterDependencies()
        {
            // Utils
            Mvx.IoCProvider.RegisterType<IXmlUtils, XmlUtils>();
            Mvx.IoCProvider.RegisterType<IMessagingUtils, MessagingUtils>();
            // ApisRepository sits with the utilities and, like them, is built anew on each
            // resolve.
            Mvx.IoCProvider.RegisterType<IApisRepository, ApisRepository>();

            //BD
            Mvx.IoCProvider.ConstructAndRegisterSingleton<ISQLliteRepository, SQLliteRepository>();

            //Employee
            Mvx.IoCProvider.RegisterType<IEmployeeDAO, EmployeeDAO>();
            Mvx.IoCProvider.RegisterType<IEmployeeBAO, EmployeeBAO>();

            //Provisioning
            Mvx.IoCProvider.RegisterType<IProvisioningDAO, ProvisioningDAO>();
            Mvx.IoCProvider.RegisterType<IProvisioningBAO, ProvisioningBAO>();

            //Startup Tests
            Mvx.IoCProvider.RegisterType<IStartupTestsDAO, StartupTestsDAO>();
            Mvx.IoCProvider.RegisterType<IStartupTestsBAO, StartupTestsBAO>();

            //Login
            Mvx.IoCProvider.RegisterType<ILoginDAO, LoginDAO>();
            Mvx.IoCProvider.RegisterType<ILoginBAO, LoginBAO>();

            //Scan tags RFId
            Mvx.IoCProvider.RegisterType<IScanTagsRFidDAO, ScanTagsRFidDAO>();
            Mvx.IoCProvider.RegisterType<IScanTagsRFIdBAO, ScanTagsRFIdBAO>();

            //Tag details
            Mvx.IoCProvider.RegisterType<ITagDetailsDAO, TagDetailsDAO>();
            Mvx.IoCProvider.RegisterType<ITagDetailsBAO, TagDetailsBAO>();

            //Tag commission
            Mvx.IoCProvider.RegisterType<ITagCommissionDAO, TagCommissionDAO>();
            Mvx.IoCProvider.RegisterType<ITagCommissionBAO, TagCommissionBAO>();

            //Inventory levels
            Mvx.IoCProvider.RegisterType<IInventoryLevelsDAO, InventoryLevelsDAO>();
            Mvx.IoCProvider.RegisterType<IInventoryLevelsBAO, InventoryLevelsBAO>();

            //Tag movement
            Mvx.IoCProvider.RegisterType<ITagMovementDAO, TagMovementDAO>();
            Mvx.IoCProvider.RegisterType<ITagMovementBAO, TagMovementBAO>();

            //Session
            Mvx.IoCProvider.RegisterType<ISessionDAO, SessionDAO>();
            // The session group pairs a data-access contract with a sync contract served by
            // SessionSync, instead of a business object.
            Mvx.IoCProvider.RegisterType<ISyncSessionDAO, SessionSync>();

            //Geiger
            Mvx.IoCProvider.RegisterType<IGeigerDAO, GeigerDAO>();
            Mvx.IoCProvider.RegisterType<IGeigerBAO, GeigerBAO>();

            //Read event validation
            Mvx.IoCProvider.RegisterType<IReadEventValidationDAO, ReadEventValidationDAO>();
            Mvx.IoCProvider.RegisterType<IReadEventValidationBAO, ReadEventValidationBAO>();

            //Entity creation
            Mvx.IoCProvider.RegisterType<IEntityCreationDAO, EntityCreationDAO>();
            // EntityCreationBAO takes IEntityCreationDAO in its constructor, so each time the
            // business object is resolved, a new EntityCreationDAO is built for it.
            Mvx.IoCProvider.RegisterType<IEntityCreationBAO, EntityCreationBAO>();
        }
    }
}
