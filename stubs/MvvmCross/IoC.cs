// Stand-in for MvvmCross: the IoC container (Mvx.IoCProvider) with constructor injection and the
// CreatableTypes().EndingWith().AsInterfaces().RegisterAsLazySingleton() convention.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using MvvmCross.IoC;

namespace MvvmCross
{
    public static class Mvx
    {
        /// <summary>
        /// A container already exists here before any setup runs, while in MvvmCross the provider
        /// is only available once setup has created it.
        /// </summary>
        public static IMvxIoCProvider IoCProvider { get; internal set; } = new MvxIoCProvider();
    }
}

namespace MvvmCross.IoC
{
    public interface IMvxIoCProvider
    {
        void RegisterType<TFrom, TTo>() where TFrom : class where TTo : class, TFrom;
        void RegisterSingleton<TInterface>(TInterface instance) where TInterface : class;
        void ConstructAndRegisterSingleton<TInterface, TType>() where TInterface : class where TType : class, TInterface;
        void LazyConstructAndRegisterSingleton(Type interfaceType, Type type);
        T Resolve<T>() where T : class;
        object Resolve(Type type);
        bool CanResolve(Type type);
        object IoCConstruct(Type type);
    }

    public class MvxIoCResolveException : Exception
    {
        public MvxIoCResolveException(string message) : base(message) { }
    }

    public class MvxIoCProvider : IMvxIoCProvider
    {
        private readonly Dictionary<Type, Func<object>> _resolvers = new Dictionary<Type, Func<object>>();
        private readonly object _lock = new object();

        private void Register(Type type, Func<object> resolver)
        {
            lock (_lock) _resolvers[type] = resolver;
        }

        public void RegisterType<TFrom, TTo>() where TFrom : class where TTo : class, TFrom
            => Register(typeof(TFrom), () => IoCConstruct(typeof(TTo)));

        public void RegisterSingleton<TInterface>(TInterface instance) where TInterface : class
            => Register(typeof(TInterface), () => instance);

        public void ConstructAndRegisterSingleton<TInterface, TType>() where TInterface : class where TType : class, TInterface
            => RegisterSingleton<TInterface>((TInterface)IoCConstruct(typeof(TType)));

        public void LazyConstructAndRegisterSingleton(Type interfaceType, Type type)
            => RegisterLazy(interfaceType, new Lazy<object>(() => IoCConstruct(type)));

        internal void RegisterLazy(Type interfaceType, Lazy<object> lazy) => Register(interfaceType, () => lazy.Value);

        public T Resolve<T>() where T : class => (T)Resolve(typeof(T));

        public bool CanResolve(Type type)
        {
            lock (_lock) return _resolvers.ContainsKey(type);
        }

        public object Resolve(Type type)
        {
            Func<object> resolver;
            lock (_lock) _resolvers.TryGetValue(type, out resolver);
            if (resolver == null)
                throw new MvxIoCResolveException("Failed to resolve type " + type.FullName);
            return resolver();
        }

        /// <summary>Builds a concrete type, resolving each constructor parameter from the container.</summary>
        public object IoCConstruct(Type type)
        {
            var constructor = type.GetConstructors(BindingFlags.Public | BindingFlags.Instance)
                .OrderByDescending(c => c.GetParameters().Length)
                .FirstOrDefault();
            if (constructor == null)
                throw new MvxIoCResolveException("No public constructor on " + type.FullName);
            var arguments = constructor.GetParameters()
                .Select(p => p.IsOptional && !CanResolve(p.ParameterType) ? p.DefaultValue : Resolve(p.ParameterType))
                .ToArray();
            return constructor.Invoke(arguments);
        }
    }

    public class ServiceTypeAndImplementationTypePair
    {
        public ServiceTypeAndImplementationTypePair(List<Type> serviceTypes, Type implementationType)
        {
            ServiceTypes = serviceTypes;
            ImplementationType = implementationType;
        }

        public List<Type> ServiceTypes { get; }
        public Type ImplementationType { get; }
    }

    public static class MvxTypeExtensions
    {
        public static IEnumerable<Type> CreatableTypes(this Assembly assembly)
            => assembly.GetTypes().Where(t => t.IsClass && !t.IsAbstract && !t.ContainsGenericParameters
                                              && t.GetConstructors(BindingFlags.Public | BindingFlags.Instance).Any());

        public static IEnumerable<Type> EndingWith(this IEnumerable<Type> types, string suffix)
            => types.Where(t => t.Name.EndsWith(suffix, StringComparison.Ordinal));

        public static IEnumerable<ServiceTypeAndImplementationTypePair> AsInterfaces(this IEnumerable<Type> types)
            => types.Select(t => new ServiceTypeAndImplementationTypePair(t.GetInterfaces().ToList(), t));

        public static void RegisterAsLazySingleton(this IEnumerable<ServiceTypeAndImplementationTypePair> pairs)
        {
            foreach (var pair in pairs)
            {
                // One instance per implementation, shared by all of its interfaces.
                var lazy = new Lazy<object>(() => Mvx.IoCProvider.IoCConstruct(pair.ImplementationType));
                foreach (var service in pair.ServiceTypes)
                    ((MvxIoCProvider)Mvx.IoCProvider).RegisterLazy(service, lazy);
            }
        }
    }
}
