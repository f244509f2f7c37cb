// Stand-in for XLabs.Ioc and XLabs.Ioc.Autofac: a static resolver handing on to an Autofac container.
using System;
using System.Collections.Generic;
using Autofac;

namespace XLabs.Ioc
{
	public interface IResolver
	{
		object Resolve(Type type);
		IEnumerable<object> ResolveAll(Type type);
	}

	public static class Resolver
	{
		static IResolver current;

		public static void SetResolver(IResolver resolver) => current = resolver;

		public static object Resolve(Type type) => current.Resolve(type);

		public static IEnumerable<object> ResolveAll(Type type) => current.ResolveAll(type);
	}
}

namespace XLabs.Ioc.Autofac
{
	public class AutofacResolver : IResolver
	{
		readonly IContainer container;

		public AutofacResolver(IContainer container) => this.container = container;

		public object Resolve(Type type) => container.ResolveOptional(type);

		public IEnumerable<object> ResolveAll(Type type) => (IEnumerable<object>)container.Resolve(typeof(IEnumerable<>).MakeGenericType(type));
	}
}
