/*
 * Registers every creatable type whose name ends in "Service" under its interfaces as a lazy
 * singleton, adds AppContainer's dependencies, then sets CoreAppStart as the startup that picks
 * the first page.
 */
using MvvmCross.IoC;
using MvvmCross.ViewModels;
using PelteRix.Bootstrap;

namespace PelteRix
{
    public class CoreApp : MvxApplication
    {
        public override void Initialize()
        {
            CreatableTypes()
                .EndingWith("Service")
                .AsInterfaces()
                .RegisterAsLazySingleton();
            
            AppContainer.RegisterDependencies();
            
            RegisterCustomAppStart<CoreAppStart>();
        }
    }
}
