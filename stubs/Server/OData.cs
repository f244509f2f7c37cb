// Stand-in for the backend's OData query engine: evaluates $filter/$orderby/$skip/$top over stored JSON entities.
using System.Globalization;
using Newtonsoft.Json.Linq;

namespace FenroRio.Server;

public static class OData
{
	delegate object Expr(Scope s);
	record Scope(JToken Root, string Var = null, JToken Item = null, Scope Outer = null)
	{
		public JToken Get(string name) => name == Var ? Item : name == "$it" ? Root : Outer?.Get(name);
	}

	public static IEnumerable<JObject> Apply(IEnumerable<JObject> items, Func<string, string> q)
	{
		var f = q("$filter");
		if (!string.IsNullOrWhiteSpace(f)) { var e = new Parser(f).Parse(); items = items.Where(x => e(new Scope(x)) is true); }
		var o = q("$orderby");
		if (!string.IsNullOrWhiteSpace(o))
		{
			IOrderedEnumerable<JObject> sorted = null;
			foreach (var part in o.Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
			{
				var desc = part.EndsWith(" desc", StringComparison.OrdinalIgnoreCase);
				var e = new Parser(desc || part.EndsWith(" asc", StringComparison.OrdinalIgnoreCase) ? part[..part.LastIndexOf(' ')] : part).Parse();
				Func<JObject, object> key = x => e(new Scope(x));
				var cmp = Comparer<object>.Create((a, b) => Cmp(a, b) ?? (a == null ? (b == null ? 0 : -1) : 1));
				sorted = sorted == null ? (desc ? items.OrderByDescending(key, cmp) : items.OrderBy(key, cmp))
					: (desc ? sorted.ThenByDescending(key, cmp) : sorted.ThenBy(key, cmp));
			}
			items = sorted;
		}
		if (int.TryParse(q("$skip"), out var skip)) items = items.Skip(skip);
		if (int.TryParse(q("$top"), out var top)) items = items.Take(top);
		return items;
	}

	public static object Value(JToken t) => t is JValue v ? Norm(v.Value) : t?.Type == JTokenType.Null ? null : t;

	static object Norm(object v) => v switch
	{
		int or long or short or byte or float or decimal => Convert.ToDouble(v, CultureInfo.InvariantCulture),
		DateTime d => new DateTimeOffset(d.Kind == DateTimeKind.Unspecified ? DateTime.SpecifyKind(d, DateTimeKind.Utc) : d),
		Guid g => g.ToString(),
		_ => v
	};

	static int? Cmp(object a, object b)
	{
		a = Norm(a); b = Norm(b);
		if (a == null || b == null) return null;
		if (a is DateTimeOffset || b is DateTimeOffset)
			return ToDate(a) is DateTimeOffset x && ToDate(b) is DateTimeOffset y ? x.CompareTo(y) : null;
		if (a is double || b is double)
			return ToNum(a) is double x && ToNum(b) is double y ? x.CompareTo(y) : null;
		if (a is bool || b is bool)
			return bool.TryParse(a.ToString(), out var x) && bool.TryParse(b.ToString(), out var y) ? x.CompareTo(y) : null;
		if (a is JToken || b is JToken) return null;
		return string.CompareOrdinal(a.ToString(), b.ToString());
	}

	static DateTimeOffset? ToDate(object v) => v is DateTimeOffset d ? d
		: DateTimeOffset.TryParse(v?.ToString(), CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal, out var r) ? r : null;

	static double? ToNum(object v) => v is double d ? d
		: double.TryParse(v?.ToString(), NumberStyles.Float, CultureInfo.InvariantCulture, out var r) ? r : null;

	static bool Compare(string op, object a, object b)
	{
		if (op == "eq" || op == "ne") return ((a == null && b == null) || Cmp(a, b) == 0) == (op == "eq");
		var c = Cmp(a, b);
		return c != null && op switch { "gt" => c > 0, "ge" => c >= 0, "lt" => c < 0, _ => c <= 0 };
	}

	class Parser
	{
		readonly List<(char Kind, string Text)> toks = new();
		int pos;

		public Parser(string text)
		{
			for (int i = 0; i < text.Length;)
			{
				char c = text[i];
				if (char.IsWhiteSpace(c)) { i++; continue; }
				if (c == '\'') { toks.Add(('s', ReadString(text, ref i))); continue; }
				int start = i;
				if (char.IsDigit(c) || (c == '-' && i + 1 < text.Length && char.IsDigit(text[i + 1])))
				{
					i++;
					while (i < text.Length && (char.IsLetterOrDigit(text[i]) || ":.+-".Contains(text[i]))) i++;
					toks.Add(('n', text[start..i]));
				}
				else if (char.IsLetter(c) || c == '_' || c == '$')
				{
					while (i < text.Length && (char.IsLetterOrDigit(text[i]) || text[i] == '_' || text[i] == '.' || text[i] == '$')) i++;
					if (i < text.Length && text[i] == '\'') toks.Add(('s', ReadString(text, ref i)));
					else toks.Add(('i', text[start..i]));
				}
				else { toks.Add(('p', c.ToString())); i++; }
			}
		}

		static string ReadString(string t, ref int i)
		{
			var sb = new System.Text.StringBuilder();
			for (i++; i < t.Length; i++)
			{
				if (t[i] == '\'') { if (i + 1 < t.Length && t[i + 1] == '\'') { sb.Append('\''); i++; } else { i++; return sb.ToString(); } }
				else sb.Append(t[i]);
			}
			throw new FormatException("Texto sem fim no filtro");
		}

		(char Kind, string Text) Peek => pos < toks.Count ? toks[pos] : ('\0', null);
		bool Is(char k, string t) => Peek.Kind == k && string.Equals(Peek.Text, t, StringComparison.OrdinalIgnoreCase);
		void Expect(string p) { if (!Is('p', p)) throw new FormatException($"'{p}' esperado no filtro"); pos++; }

		public Expr Parse() { var e = Or(); if (pos < toks.Count) throw new FormatException($"Filtro inválido perto de '{Peek.Text}'"); return e; }

		Expr Or() { var l = And(); while (Is('i', "or")) { pos++; var a = l; var r = And(); l = s => a(s) is true || r(s) is true; } return l; }
		Expr And() { var l = Not(); while (Is('i', "and")) { pos++; var a = l; var r = Not(); l = s => a(s) is true && r(s) is true; } return l; }
		Expr Not() { if (Is('i', "not")) { pos++; var e = Not(); return s => e(s) is not true; } return Cmp(); }

		Expr Cmp()
		{
			var l = Primary();
			var op = Peek.Kind == 'i' ? Peek.Text.ToLowerInvariant() : null;
			// Only the six comparison operators are recognised. OData's arithmetic operators (add,
			// sub, mul, div, mod) and has or in are left unread here, and Parse then throws a
			// FormatException on the leftover tokens instead of evaluating them.
			if (op is not ("eq" or "ne" or "gt" or "ge" or "lt" or "le")) return l;
			pos++;
			var r = Primary();
			return s => Compare(op, l(s), r(s));
		}

		Expr Primary()
		{
			var (k, t) = Peek;
			pos++;
			if (k == 'p' && t == "(") { var e = Or(); Expect(")"); return e; }
			if (k == 's') return _ => t;
			if (k == 'n')
			{
				object v = double.TryParse(t, NumberStyles.Float, CultureInfo.InvariantCulture, out var d) ? d
					: DateTimeOffset.TryParse(t, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal, out var dt) ? dt : t;
				return _ => v;
			}
			if (k != 'i') throw new FormatException($"Filtro inválido perto de '{t}'");
			switch (t.ToLowerInvariant()) { case "true": return _ => true; case "false": return _ => false; case "null": return _ => null; }
			if (Is('p', "(")) return Call(t.ToLowerInvariant());
			var path = new List<string> { t };
			while (Is('p', "/"))
			{
				pos++;
				var name = Peek.Text; pos++;
				if ((name == "any" || name == "all") && Is('p', "(")) return Lambda(path, name == "any");
				path.Add(name);
			}
			return s => Value(Resolve(s, path));
		}

		Expr Lambda(List<string> path, bool any)
		{
			Expect("(");
			if (Is('p', ")")) { pos++; return s => Resolve(s, path) is JArray a && a.Count > 0; }
			var v = Peek.Text; pos++; Expect(":");
			var body = Or(); Expect(")");
			return s =>
			{
				var items = (Resolve(s, path) as JArray) ?? new JArray();
				bool Test(JToken x) => body(new Scope(s.Root, v, x, s)) is true;
				return any ? items.Any(Test) : items.All(Test);
			};
		}

		static JToken Resolve(Scope s, List<string> path)
		{
			var cur = s.Get(path[0]);
			int i = cur == null ? 0 : 1;
			cur ??= s.Root;
			for (; i < path.Count && cur != null; i++)
				cur = cur is JObject o ? o.GetValue(path[i], StringComparison.OrdinalIgnoreCase) : null;
			return cur;
		}

		Expr Call(string name)
		{
			Expect("(");
			var args = new List<Expr>();
			while (!Is('p', ")") && pos < toks.Count) { args.Add(Or()); if (Is('p', ",")) pos++; }
			pos++;
			// A null argument becomes empty text here. So contains(Name,'') is true and
			// length(Name) is 0 for an entity whose Name is null or missing. In OData a null
			// argument gives null, and the entity is filtered out.
			string S(Scope s, int i) => args[i](s)?.ToString() ?? "";
			const StringComparison ord = StringComparison.Ordinal;
			// Only these ten functions exist. Other OData functions, such as year, round or cast,
			// throw a FormatException while the filter is parsed.
			return name switch
			{
				"contains" => s => S(s, 0).Contains(S(s, 1), ord),
				"substringof" => s => S(s, 1).Contains(S(s, 0), ord),
				"startswith" => s => S(s, 0).StartsWith(S(s, 1), ord),
				"endswith" => s => S(s, 0).EndsWith(S(s, 1), ord),
				"tolower" => s => S(s, 0).ToLowerInvariant(),
				"toupper" => s => S(s, 0).ToUpperInvariant(),
				"trim" => s => S(s, 0).Trim(),
				"length" => s => (double)S(s, 0).Length,
				"indexof" => s => (double)S(s, 0).IndexOf(S(s, 1), ord),
				"concat" => s => S(s, 0) + S(s, 1),
				_ => throw new FormatException($"Função '{name}' não suportada no filtro")
			};
		}
	}
}
