// Stand-in for OData.QueryBuilder: builds the OData collection query text ($top, $skip, $orderby) for a resource.
using System;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace OData.QueryBuilder.Sorting
{
	public static class SortingMarker { }
}

namespace OData.QueryBuilder.Filters
{
	public static class FiltersMarker { }
}

namespace OData.QueryBuilder.Builders
{
	public interface IODataQueryResource<TEntity>
	{
		IODataQueryCollection<TEntity> ByList();
	}

	public interface IODataQueryCollection<TEntity>
	{
		IODataQueryCollection<TEntity> Top(int value);
		IODataQueryCollection<TEntity> Skip(int value);
		IODataQueryCollection<TEntity> OrderByDescending(Expression<Func<TEntity, object>> entityKeySelector);
	}

	public class ODataQueryBuilder<TResource>
	{
		readonly string baseUrl;

		public ODataQueryBuilder(string baseUrl) => this.baseUrl = baseUrl;

		public IODataQueryResource<TEntity> For<TEntity>(Expression<Func<TResource, object>> entityResource) =>
			new Query<TEntity>((string.IsNullOrEmpty(baseUrl) ? "" : baseUrl.TrimEnd('/') + "/") + (MemberName(entityResource.Body) ?? typeof(TEntity).Name));

		internal static string MemberName(Expression body) =>
			body is UnaryExpression unary ? MemberName(unary.Operand) : (body as MemberExpression)?.Member.Name;

		class Query<TEntity> : IODataQueryResource<TEntity>, IODataQueryCollection<TEntity>
		{
			readonly string resource;
			readonly List<string> options = new List<string>();

			public Query(string resource) => this.resource = resource;

			public IODataQueryCollection<TEntity> ByList() => this;

			public IODataQueryCollection<TEntity> Top(int value) => Add("$top=" + value);

			public IODataQueryCollection<TEntity> Skip(int value) => Add("$skip=" + value);

			public IODataQueryCollection<TEntity> OrderByDescending(Expression<Func<TEntity, object>> entityKeySelector) =>
				Add("$orderby=" + MemberName(entityKeySelector.Body) + " desc");

			IODataQueryCollection<TEntity> Add(string option)
			{
				options.Add(option);
				return this;
			}

			public override string ToString() => options.Count == 0 ? resource : resource + "?" + string.Join("&", options);
		}
	}
}
