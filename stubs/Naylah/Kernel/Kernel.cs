// Stand-in for the Naylah framework: service container contract and its static slot.
using System;
using System.Collections.Generic;
using Naylah.Kernel.Helpers.Contracts;

namespace Naylah.Kernel.Helpers.Contracts
{
    public interface IContainer
    {
        object GetService(Type serviceType);
        T GetService<T>();
        IEnumerable<object> GetServices(Type serviceType);
        IEnumerable<T> GetServices<T>();
    }
}

namespace Naylah.Kernel.Events
{
    public static class DomainEvent
    {
        public static IContainer Container { get; set; }
    }
}
