/*
 * Serves as the base for services that map one REST entity set, turning LINQ predicates into OData
 * query options and sending them through the shared client. Query and Count build one filter text
 * from three sources: fixed field/value scope pairs, a raw OData string and an expression tree.
 * They add paging, ordering and expansion options and pass the escaped options to Invoke, which
 * prefixes the entity set name. Single-item calls are wrapped in NullIfNotFound so that a 404
 * yields null, while any other failure status surfaces as a ServiceException.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace FenroRio.Services
{
    public abstract class EntityService<T> : ServiceBase where T : class
    {
        static readonly HttpMethod Patch = new HttpMethod("PATCH");
        /// <summary>
        /// Maps the expression node types the filter translator understands to OData operator
        /// keywords; a binary node whose type is not listed here is not written as an operator.
        /// </summary>
        static readonly Dictionary<ExpressionType, string> Operators = new Dictionary<ExpressionType, string>
        {
            [ExpressionType.Equal] = "eq", [ExpressionType.NotEqual] = "ne", [ExpressionType.GreaterThan] = "gt",
            [ExpressionType.GreaterThanOrEqual] = "ge", [ExpressionType.LessThan] = "lt", [ExpressionType.LessThanOrEqual] = "le",
            [ExpressionType.AndAlso] = "and", [ExpressionType.OrElse] = "or",
        };

        protected EntityService(FenroRioServiceClient client, string entitySet, string expand = null) : base(client)
        {
            EntitySet = entitySet;
            Expand = expand;
        }

        protected string EntitySet { get; }
        protected string Expand { get; }

        /// <summary>
        /// Options appear in a fixed order: the caller's parameters (already escaped), then
        /// $filter, $orderby, $skip only when positive, $top only when take is given, and $expand
        /// from the constructor. A null response becomes an empty list, so callers never receive
        /// null.
        /// </summary>
        protected async Task<List<T>> Query(Expression<Func<T, bool>> filter = null, Expression<Func<T, object>> orderBy = null, bool descending = false,
            int skip = 0, int? take = null, string oDataQuery = null, string action = null, string[] parameters = null, params (string Field, object Value)[] scope)
        {
            var query = new List<string>(parameters ?? new string[0]);
            var text = FilterText(filter, oDataQuery, scope);
            if (text != null)
                query.Add("$filter=" + Uri.EscapeDataString(text));
            if (orderBy != null)
                query.Add("$orderby=" + Uri.EscapeDataString(Path(orderBy.Body) + (descending ? " desc" : "")));
            if (skip > 0)
                query.Add("$skip=" + skip);
            if (take.HasValue)
                query.Add("$top=" + take.Value);
            if (Expand != null)
                query.Add("$expand=" + Uri.EscapeDataString(Expand));
            return await Invoke<List<T>>(HttpMethod.Get, action, null, query.ToArray()) ?? new List<T>();
        }

        protected Task<int> Count(Expression<Func<T, bool>> filter = null, string action = null, params (string Field, object Value)[] scope)
        {
            var text = FilterText(filter, null, scope);
            // The count endpoint sits under the optional action, so action "Open" gives
            // EntitySet/Open/$count; without a filter no query string is added.
            return Invoke<int>(HttpMethod.Get, (action == null ? "" : action + "/") + "$count", null, text == null ? new string[0] : new[] { "$filter=" + Uri.EscapeDataString(text) });
        }

        protected Task<T> Get(string id, string expand = null)
        {
            // An explicit expand replaces the service default rather than adding to it.
            expand = expand ?? Expand;
            return NullIfNotFound(Invoke<T>(HttpMethod.Get, Uri.EscapeDataString(id ?? ""), null, expand == null ? new string[0] : new[] { "$expand=" + Uri.EscapeDataString(expand) }));
        }

        /// <summary>
        /// Sends $top=1 with only the scope pairs as the filter and returns null when nothing
        /// matches; no ordering is applied, so which match comes back is up to the service.
        /// </summary>
        protected async Task<T> First(params (string Field, object Value)[] scope) => (await Query(take: 1, scope: scope)).FirstOrDefault();

        protected Task<T> Post(object commandOrEntity) => Invoke<T>(HttpMethod.Post, null, commandOrEntity);

        protected Task<T> Update(string id, object commandOrEntity) => NullIfNotFound(Invoke<T>(Patch, Uri.EscapeDataString(id ?? ""), commandOrEntity));

        /// <summary>
        /// Returns false only for a 404; every other failure status still throws ServiceException.
        /// </summary>
        protected async Task<bool> Remove(string id)
        {
            try
            {
                await Invoke<object>(HttpMethod.Delete, Uri.EscapeDataString(id ?? ""));
                return true;
            }
            catch (ServiceException ex) when (ex.StatusCode == HttpStatusCode.NotFound)
            {
                return false;
            }
        }

        protected async Task<List<T>> CreateMany<TCommand>(List<TCommand> commands) => await Invoke<List<T>>(HttpMethod.Post, "CreateMany", commands) ?? new List<T>();

        protected async Task<List<T>> UpdateMany<TCommand>(List<TCommand> commands) => await Invoke<List<T>>(Patch, "UpdateMany", commands) ?? new List<T>();

        protected Task<TResult> Invoke<TResult>(HttpMethod method, string action, object body = null, params string[] query)
        {
            var path = EntitySet + (string.IsNullOrEmpty(action) ? "" : "/" + action);
            // Query entries are joined as given, so each one must already be escaped, as Param and
            // the $-options above are.
            return Client.Send<TResult>(method, query.Length == 0 ? path : path + "?" + string.Join("&", query), body);
        }

        /// <summary>
        /// DateTime values use the round-trip "o" format, other values invariant-culture text and
        /// null an empty value; a bool becomes "True" or "False", so callers that need lowercase
        /// pass the string themselves.
        /// </summary>
        protected static string Param(string name, object value) => name + "=" + Uri.EscapeDataString(Convert.ToString(value is DateTime d ? d.ToString("o") : value, CultureInfo.InvariantCulture) ?? "");

        protected static async Task<TResult> NullIfNotFound<TResult>(Task<TResult> request)
        {
            try
            {
                return await request;
            }
            catch (ServiceException ex) when (ex.StatusCode == HttpStatusCode.NotFound)
            {
                return default(TResult);
            }
        }

        /// <summary>
        /// Scope pairs come first, then the raw OData text, then the translated expression. A
        /// single part is returned bare, while several are each parenthesized and joined with and.
        /// Example: scope ("DataStoreId", "7") plus x =&gt; x.Active gives (DataStoreId eq '7') and
        /// (Active). With no parts the result is null and no $filter is sent.
        /// </summary>
        public static string FilterText(Expression<Func<T, bool>> filter, string oDataQuery = null, params (string Field, object Value)[] scope)
        {
            var parts = scope.Select(s => $"{s.Field} eq {Literal(s.Value)}").ToList();
            if (!string.IsNullOrWhiteSpace(oDataQuery))
                parts.Add(oDataQuery);
            if (filter != null)
                parts.Add(Filter(filter.Body));
            return parts.Count == 0 ? null : parts.Count == 1 ? parts[0] : string.Join(" and ", parts.Select(p => "(" + p + ")"));
        }

        static string Filter(Expression e)
        {
            switch (e)
            {
                // Logical operators recurse and parenthesize both sides, so the lambda's
                // precedence is kept in the text.
                case BinaryExpression b when b.NodeType == ExpressionType.AndAlso || b.NodeType == ExpressionType.OrElse:
                    return $"({Filter(b.Left)}) {Operators[b.NodeType]} ({Filter(b.Right)})";
                case BinaryExpression b when Operators.ContainsKey(b.NodeType):
                    return $"{Operand(b.Left, b.Right)} {Operators[b.NodeType]} {Operand(b.Right, b.Left)}";
                case UnaryExpression u when u.NodeType == ExpressionType.Not:
                    return $"not ({Filter(u.Operand)})";
                default:
                    // A leaf such as a bare bool member becomes a property path; anything that
                    // does not touch the lambda parameter is evaluated locally and written as a
                    // literal.
                    return UsesParameter(e) ? Path(e) : Literal(Evaluate(e));
            }
        }

        static string Operand(Expression e, Expression other)
        {
            if (UsesParameter(e))
                return Path(e);
            var value = Evaluate(e);
            // C# compares enums through their underlying integer, so x.Status == Status.Open
            // arrives as Convert(x.Status) compared with an integer. Unwrapping the other side
            // finds the enum type and turns the integer back into the enum, which is written as
            // 'Open'.
            var otherType = Nullable.GetUnderlyingType(Unwrap(other).Type) ?? Unwrap(other).Type;
            if (value != null && otherType.IsEnum && !(value is string))
                value = Enum.ToObject(otherType, value);
            return Literal(value);
        }

        static Expression Unwrap(Expression e)
        {
            while (e is UnaryExpression u && (u.NodeType == ExpressionType.Convert || u.NodeType == ExpressionType.ConvertChecked))
                e = u.Operand;
            return e;
        }

        static string Path(Expression e)
        {
            e = Unwrap(e);
            switch (e)
            {
                // A ToString() call is dropped, so x.Code.ToString() filters on Code itself. A
                // nullable's .Value is dropped the same way, and nested members join with a slash,
                // so x.Customer.Email gives Customer/Email.
                case MethodCallExpression m when m.Method.Name == nameof(ToString) && m.Object != null:
                    return Path(m.Object);
                case MemberExpression m when m.Expression is ParameterExpression:
                    return m.Member.Name;
                case MemberExpression m when Nullable.GetUnderlyingType(m.Expression.Type) != null:
                    return Path(m.Expression);
                case MemberExpression m:
                    return Path(m.Expression) + "/" + m.Member.Name;
                default:
                    // Any other shape, such as a call to a method other than ToString on the
                    // parameter, has no OData form here and throws NotSupportedException.
                    throw new NotSupportedException($"Expressão não suportada no filtro: {e}");
            }
        }

        /// <summary>
        /// Decides whether a subtree is sent as a property path or computed on the client; node
        /// kinds not listed count as parameter-free.
        /// </summary>
        static bool UsesParameter(Expression e)
        {
            switch (e)
            {
                case null: return false;
                case ParameterExpression _: return true;
                case MemberExpression m: return UsesParameter(m.Expression);
                case UnaryExpression u: return UsesParameter(u.Operand);
                case BinaryExpression b: return UsesParameter(b.Left) || UsesParameter(b.Right);
                case MethodCallExpression m: return UsesParameter(m.Object) || m.Arguments.Any(UsesParameter);
                case ConditionalExpression c: return UsesParameter(c.Test) || UsesParameter(c.IfTrue) || UsesParameter(c.IfFalse);
                default: return false;
            }
        }

        /// <summary>
        /// Non-constant subtrees, such as captured variables, are compiled and run on every
        /// translation.
        /// </summary>
        static object Evaluate(Expression e) => e is ConstantExpression c ? c.Value : Expression.Lambda(e).Compile().DynamicInvoke();

        /// <summary>
        /// Case order matters: Enum and DateTime also implement IFormattable and would otherwise be
        /// written unquoted or in local format. Strings double embedded apostrophes, so O'Neil
        /// becomes 'O''Neil', and dates are converted to UTC with milliseconds and a Z suffix.
        /// </summary>
        static string Literal(object value)
        {
            switch (value)
            {
                case null: return "null";
                case string s: return "'" + s.Replace("'", "''") + "'";
                case bool b: return b ? "true" : "false";
                case Enum en: return "'" + en + "'";
                case DateTime d: return d.ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ss.fffZ", CultureInfo.InvariantCulture);
                case DateTimeOffset d: return d.UtcDateTime.ToString("yyyy-MM-ddTHH:mm:ss.fffZ", CultureInfo.InvariantCulture);
                case IFormattable f: return f.ToString(null, CultureInfo.InvariantCulture);
                default: return "'" + value.ToString().Replace("'", "''") + "'";
            }
        }
    }
}
