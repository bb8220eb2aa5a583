/*
 * Static Autofac wrapper: services are registered on a shared builder, the container is built
 * lazily on first use of Instance, and Clean discards both so registration can start over. Every
 * registration must come before the first resolve.
 */
using Autofac;
using Autofac.Builder;
using Autofac.Core.Lifetime;
using TelneTra.Services;

namespace TelneTra.Helpers
{
    // Helper to wire up services to interfaces, can be exposed as singletons or
    // instances
    public static class InversionOfControlServicesHelper
    {
        /// <summary>
        /// Collects registrations until the container is built; registrations added after that are
        /// not seen by the cached container.
        /// </summary>
        private static ContainerBuilder builder = new ContainerBuilder();
        private static IContainer container = null;

        public static IContainer Instance
        {
            get
            {
                // Built only once; later calls return the cached container until Clean resets it.
                if (container == null)
                {
                    container = builder.Build();
                }

                return container;
            }
        }

        static InversionOfControlServicesHelper()
        {

        }

        /// <summary>
        /// Resolving a type that was never registered makes Autofac throw.
        /// </summary>
        public static TService GetInstance<TService>() where TService : class
        {
            return Instance.Resolve<TService>();
        }

        /// <summary>
        /// Every resolve returns one shared implementation for the container's lifetime.
        /// </summary>
        public static void RegisterSingleton<TService, TImplementation>()
            where TService : class where TImplementation : TService
        {
            // register the interface type and concrete implementation
            builder.RegisterType<TImplementation>().As<TService>().SingleInstance();
        }

        /// <summary>
        /// Without SingleInstance, Autofac creates a new implementation on each resolve.
        /// </summary>
        public static void RegisterInstance<TService, TImplementation>()
            where TService : class where TImplementation : TService
        {
            // register the interface type and concrete implementation
            builder.RegisterType<TImplementation>().As<TService>();
        }

        public static void Clean()
        {
            builder = new ContainerBuilder();
            container = null;
        }
    }
}
