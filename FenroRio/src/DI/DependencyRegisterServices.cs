/*
 * Fills an Autofac builder with the services the app resolves. It first adds the service client as
 * a ready-made instance. It then adds every concrete ServiceBase subclass found by reflection in
 * the FenroRio.Services assembly. Last come the hand-listed application services. Every type added
 * here, except the navigation service, gets one shared instance per container.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Autofac;
using FenroRio.Core;
using FenroRio.Helpers;
using FenroRio.Services;
using FenroRio.Services.Account;
using FenroRio.Services.Application;
using FenroRio.Services.DataItem;
using FenroRio.Services.FInancial;
using FenroRio.Services.Group;
using FenroRio.Services.Infrastructure;
using FenroRio.Services.Lead;
using FenroRio.Services.Notification;
using FenroRio.Services.SalesOrder;

namespace FenroRio.DI
{
    internal class DependencyRegisterServices
    {
        public static void Register(ContainerBuilder container)
        {
            RegisterDornerexServices(container);
            RegisterApplicationServices(container);
        }

        static void RegisterDornerexServices(ContainerBuilder container)
        {
            // The client is created right away, at registration time, from App.AppInfo, so
            // App.AppInfo must already be populated. That one object is returned on every resolve.
            container.RegisterInstance(FenroRioServiceExt.CreateServiceClientForApp(App.AppInfo.AppId, App.AppInfo.AppSecret, App.AppInfo.NaylahIdentityClientId));
            var types = GetSDKServicesTypesToRegister();
            foreach (var type in types)
                container.RegisterType(type).SingleInstance();
        }

        static IEnumerable<Type> GetSDKServicesTypesToRegister()
        {
            // The returned assembly is discarded; the call only loads FenroRio.Core.
            Assembly.Load(new AssemblyName("FenroRio.Core"));
            var assemblyServices = Assembly.Load(new AssemblyName("FenroRio.Services"));
            // A union of a sequence with itself keeps each type once, so this acts as a distinct
            // filter over DefinedTypes.
            var definedTypes = assemblyServices.DefinedTypes.Union(assemblyServices.DefinedTypes);
            // Registers each concrete ServiceBase subclass in FenroRio.Services as itself, one
            // shared instance each. Interfaces are not registered.
            return definedTypes.Where(x => x.IsClass && !x.IsAbstract).Where(x => x.IsSubclassOf(typeof(ServiceBase))).Select(x => x.AsType());
        }

        static void RegisterApplicationServices(ContainerBuilder container)
        {
            // A lambda registration with the default lifetime. It reads
            // App.Current.NavigationService again on each resolve, so it returns whatever service
            // is current at that moment.
            container.Register(nav => App.Current.NavigationService).As<Naylah.Xamarin.Services.NavigationService.INavigationService>();
            // Registered only under ICacheService, so asking the container for SqliteCacheService
            // itself will not resolve.
            container.RegisterType<SqliteCacheService>().As<ICacheService>().SingleInstance();
            container.RegisterType<ShareHelper>().As<IShare>().SingleInstance();
            // AsSelf: this and the registrations below resolve only by their concrete class, each
            // as one instance shared by all consumers.
            container.RegisterType<AccountService>().AsSelf().SingleInstance();
            container.RegisterType<ApplicationService>().AsSelf().SingleInstance();
            container.RegisterType<NotificationInstalationService>().AsSelf().SingleInstance();
            container.RegisterType<NotificationService>().AsSelf().SingleInstance();
            container.RegisterType<DataItemService>().AsSelf().SingleInstance();
            container.RegisterType<SubGroupRecommendationService>().AsSelf().SingleInstance();
            container.RegisterType<DataItemMediaService>().AsSelf().SingleInstance();
            container.RegisterType<LeadService>().AsSelf().SingleInstance();
            container.RegisterType<FinancialRequestService>().AsSelf().SingleInstance();
            container.RegisterType<FinancialRequestItemService>().AsSelf().SingleInstance();
            container.RegisterType<FinancialOriginService>().AsSelf().SingleInstance();
            container.RegisterType<FinancialDocumentService>().AsSelf().SingleInstance();
            container.RegisterType<FinancialTellerService>().AsSelf().SingleInstance();
            container.RegisterType<CustomerService>().AsSelf().SingleInstance();
        }
    }
}
