// Stand-in for the backend's database: entity sets of FenroRio.Core models kept in memory as JSON, loaded from a seed file.
using System.Collections;
using System.Reflection;
using FenroRio.Core.Data.DataModels;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;

namespace FenroRio.Server;

public class Store
{
	public static readonly JsonSerializerSettings Settings = new()
	{
		Converters = { new StringEnumConverter() },
		DateParseHandling = DateParseHandling.None,
		NullValueHandling = NullValueHandling.Ignore,
		ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
		Error = (_, e) => e.ErrorContext.Handled = true
	};
	static readonly JsonSerializer Ser = JsonSerializer.Create(Settings);
	static readonly Assembly Core = typeof(EntityBaseExtended).Assembly;
	static readonly Dictionary<string, string> Irregular = new() { ["SubscriptionSolutions"] = "SubscriptionSolutionApp" };
	static readonly string[] Known =
	{
		"Addresses", "AdditionalInfos", "Applications", "ApplicationUsers", "ApplicationUserGroups", "ApplicationUserInteractionRatings",
		"ApplicationNotifications", "ApplicationUserNotifications", "ApplicationUserRelationships", "Appointments", "Bookings",
		"BookingConfigurations", "ChatMessages", "CollaboratorUserLevels", "Customers", "CustomizationAppUserProfiles",
		"CustomizationDataItems", "DataItems", "DataItemInteractions", "DataItemMedias", "DataItemUsers", "DeliveryFees",
		"FinancialDocuments", "FinancialInvoices", "FinancialRequests", "FinancialRequestItems", "Groups", "SubGroups", "Indications",
		"Leads", "Marketplaces", "PersonalizedDataItems", "Phones", "Publications", "RefundSolicitations", "Schedules",
		"SubscriptionSolutions", "Tags", "TagDataItemRelations", "TagTagRelations", "TermsOfUseAccepteds", "VaccinationCards"
	};

	public readonly object Lock = new();
	readonly Dictionary<string, List<JObject>> sets = new(StringComparer.OrdinalIgnoreCase);
	readonly Dictionary<string, Type> types = new(StringComparer.OrdinalIgnoreCase);
	readonly Dictionary<Type, string> setOfType = new();
	readonly Dictionary<string, List<(string Prop, string Set, string Key, bool Many)>> navs = new(StringComparer.OrdinalIgnoreCase);

	public Store(string seedPath)
	{
		foreach (var s in Known) TypeOf(s);
		var seed = JObject.Parse(File.ReadAllText(seedPath));
		foreach (var p in seed.Properties())
			foreach (var item in p.Value.Children<JObject>()) Save(p.Name, Parse(item.ToString()));
	}

	public static JToken Parse(string json) => string.IsNullOrWhiteSpace(json) ? null : JsonConvert.DeserializeObject<JToken>(json, Settings);
	public static string Json(object o) => JsonConvert.SerializeObject(o, Settings);

	public Type TypeOf(string set)
	{
		if (types.TryGetValue(set, out var t)) return t;
		var names = new[] { Irregular.GetValueOrDefault(set), set.EndsWith("es") ? set[..^2] : null, set.EndsWith("s") ? set[..^1] : null, set };
		t = names.Where(n => n != null).Select(n => Core.GetType("FenroRio.Core.Data.DataModels." + n)).FirstOrDefault(x => x != null && !x.IsAbstract);
		types[set] = t;
		if (t != null) setOfType.TryAdd(t, set);
		return t;
	}

	public List<JObject> Set(string name)
	{
		if (!sets.TryGetValue(name, out var l)) sets[name] = l = new List<JObject>();
		return l;
	}

	public JObject Find(string set, string id) => id == null ? null : Set(set).FirstOrDefault(x => (string)x["Id"] == id);

	public static string Str(JToken t, string path) => t?.SelectToken(path) is JValue v && v.Value != null ? v.Value.ToString() : null;

	public JObject Save(string set, JToken input, JObject existing = null)
	{
		if (input is not JObject obj) throw new BadHttpRequestException("Corpo da requisição inválido");
		var merged = (JObject)(existing?.DeepClone() ?? new JObject());
		merged.Merge(obj, new JsonMergeSettings { MergeArrayHandling = MergeArrayHandling.Replace, MergeNullValueHandling = MergeNullValueHandling.Ignore });
		var type = TypeOf(set);
		if (type != null)
		{
			var typed = (JObject)Parse(Json(merged.ToObject(type, Ser)));
			foreach (var p in merged.Properties().Where(p => typed[p.Name] == null)) typed[p.Name] = p.Value;
			merged = typed;
		}
		var now = DateTimeOffset.UtcNow.ToString("o");
		if (string.IsNullOrEmpty(Str(merged, "Id"))) merged["Id"] = Guid.NewGuid().ToString();
		if (existing == null && Str(obj, "CreatedAt") == null) merged["CreatedAt"] = now;
		merged["UpdatedAt"] = now;
		var list = Set(set);
		var old = existing ?? Find(set, (string)merged["Id"]);
		if (old != null) list[list.IndexOf(old)] = merged; else list.Add(merged);
		return merged;
	}

	public bool Delete(string set, string id)
	{
		var e = Find(set, id);
		return e != null && Set(set).Remove(e);
	}

	public JObject Expand(string set, JObject e)
	{
		var copy = (JObject)e.DeepClone();
		foreach (var n in Navs(set))
		{
			var cur = copy[n.Prop];
			if (!n.Many && (cur == null || cur.Type == JTokenType.Null) && Find(n.Set, Str(copy, n.Key)) is JObject one) copy[n.Prop] = one.DeepClone();
			if (n.Many && (cur == null || !cur.HasValues))
			{
				var kids = Set(n.Set).Where(x => Str(x, n.Key) == Str(copy, "Id")).ToList();
				if (kids.Count > 0) copy[n.Prop] = new JArray(kids.Select(x => x.DeepClone()));
			}
		}
		if (set.Equals("DataItems", StringComparison.OrdinalIgnoreCase))
		{
			// An item is served with each variation knowing its item (id and title), and with its first phone and address
			// in its helper, where its menu reads them.
			foreach (var v in (copy["Variations"] as JArray)?.OfType<JObject>().Where(v => v["DataItem"] is not JObject) ?? Enumerable.Empty<JObject>())
				v["DataItem"] = new JObject { ["Id"] = copy["Id"], ["Description"] = new JObject { ["Title"] = copy.SelectToken("Description.Title") } };
			if (copy.SelectToken("Helper.Auxiliary") is JObject aux)
				foreach (var (list, first) in new[] { ("Phones", "FirstPhone"), ("Addresses", "FirstAddress") })
					if (aux[first] is not JObject && (copy[list] as JArray)?.OfType<JObject>().FirstOrDefault(x => (bool?)x["Deleted"] != true) is JObject found)
						aux[first] = found.DeepClone();
		}
		return copy;
	}

	List<(string Prop, string Set, string Key, bool Many)> Navs(string set)
	{
		if (navs.TryGetValue(set, out var list)) return list;
		navs[set] = list = new();
		var t = TypeOf(set);
		if (t == null) return list;
		foreach (var p in t.GetProperties())
		{
			var pt = p.PropertyType;
			var elem = pt != typeof(string) && typeof(IEnumerable).IsAssignableFrom(pt) && pt.IsGenericType ? pt.GetGenericArguments()[0] : null;
			if (elem == null && setOfType.TryGetValue(pt, out var one)) list.Add((p.Name, one, p.Name + "Id", false));
			else if (elem != null && setOfType.TryGetValue(elem, out var many)) list.Add((p.Name, many, t.Name + "Id", true));
		}
		return list;
	}
}
