/*
 * Builds the app container in two steps. InitializeContainer creates a fresh builder and fills it
 * through DependencyRegister. BuildContainer then builds the container and points both the XLabs
 * Resolver and the Naylah DomainEvent container at it. InitializeContainer must run first, because
 * BuildContainer reads ContainerBuilder.
 */
using Autofac;
using FenroRio.Services;
using FenroRio.Services.Dialog;
using XLabs.Ioc;
using XLabs.Ioc.Autofac;

namespace FenroRio.DI
{
    public class DIManager
    {
        #region Properties

        private static IContainer DIContainer { get; set; }

        #endregion
        /// <summary>
        /// Public so that further registrations can be added after InitializeContainer and before
        /// BuildContainer builds the container.
        /// </summary>
        public static ContainerBuilder ContainerBuilder;

        #region Container Manipulation
        public static void InitializeContainer()
        {
            ContainerBuilder = new ContainerBuilder();
            DependencyRegister.Register(ContainerBuilder);
        }

        public static void BuildContainer()
        {
            // The built container is kept only in this private property. Other code reaches it
            // through Resolver, which the next step sets.
            DIContainer = ContainerBuilder.Build();
            // Technical container
            Resolver.SetResolver(new AutofacResolver(DIContainer));
            // Naylah container
            Naylah.Kernel.Events.DomainEvent.Container = new CoreEventsContainer();
        }
        #endregion
    }
}
