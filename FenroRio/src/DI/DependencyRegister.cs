/*
 * Entry point that adds every app registration to one builder: view models first, then services.
 */
using Autofac;

namespace FenroRio.DI
{
    internal class DependencyRegister
    {
        /// <summary>Register dependency services app</summary>
        public static void Register(ContainerBuilder container)
        {
            DependencyRegisterViewModels.Register(container);
            DependencyRegisterServices.Register(container);
        }
    }
}
