/*
 * Registers view models found by reflection, each under its own type. A type is chosen when it
 * carries an AppViewModelAttribute with AutomaticRegistration set. Its lifetime then follows that
 * attribute's SingleInstance flag.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Autofac;
using FenroRio.Extensions;
using FenroRio.Mvvm;

namespace FenroRio.DI
{
    public class DependencyRegisterViewModels
    {
        public static void Register(ContainerBuilder container)
        {
            // A deferred query: each Where below runs the attribute filter again over the type
            // list.
            var viewModelsTypes = GetViewModelsTypesToRegister();
            var nonSingleInstanceTypes = viewModelsTypes.Where(x => x.GetCustomAttributes<AppViewModelAttribute>().Where(y => y.SingleInstance == false).Any());
            var singleInstanceTypes = viewModelsTypes.Where(x => x.GetCustomAttributes<AppViewModelAttribute>().Where(y => y.SingleInstance).Any());

            // Default Autofac lifetime, so each resolve creates a new view model.
            foreach (var type in nonSingleInstanceTypes)
                container.RegisterType(type.AsType());

            // These get one instance shared for the life of the container.
            foreach (var singleInstanceType in singleInstanceTypes)
                container.RegisterType(singleInstanceType.AsType()).SingleInstance();
        }

        static IEnumerable<TypeInfo> GetViewModelsTypesToRegister()
        {
            // Only concrete classes in the FenroRio assembly that carry an AppViewModelAttribute
            // with AutomaticRegistration true.
            return ReflectionExtensions.GetAllApplicationDefinedTypes().Where(x => x.IsClass && !x.IsAbstract).Where(x => x.GetCustomAttributes<AppViewModelAttribute>().Where(y => y.AutomaticRegistration).Any());
        }
    }
}
