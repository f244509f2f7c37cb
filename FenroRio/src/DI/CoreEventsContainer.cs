/*
 * Adapts the XLabs static Resolver to the Naylah container contract, so Naylah domain events
 * resolve their handlers from the same container as the rest of the app.
 */
using System;
using System.Collections.Generic;
using XLabs.Ioc;

namespace FenroRio.DI
{
    public class CoreEventsContainer : Naylah.Kernel.Helpers.Contracts.IContainer
    {
        public object GetService(Type serviceType) =>
            Resolver.Resolve(serviceType);

        public T GetService<T>() =>
            (T)Resolver.Resolve(typeof(T));

        public IEnumerable<object> GetServices(Type serviceType) =>
            Resolver.ResolveAll(serviceType);

        public IEnumerable<T> GetServices<T>() =>
            (IEnumerable<T>)Resolver.ResolveAll(typeof(T));
    }
}
