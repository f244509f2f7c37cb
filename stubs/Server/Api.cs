// Stand-in for the FenroRio backend API under /fenrorio/: generic entity sets plus the operations computed from stored data.
using System.Globalization;
using Newtonsoft.Json.Linq;

namespace FenroRio.Server;

public class ApiError(int status, string message) : Exception(message) { public int Status { get; } = status; }

public record Res(int Status, object Body = null);

public class Ctx
{
	public HttpContext Http; public Store Db; public string[] Seg; public JToken Body; public string Id; public JObject App;
	public string Method => Http.Request.Method;
	public string Q(string key) => Http.Request.Query.TryGetValue(key, out var v) ? v.ToString()
		: (Body as JObject)?.GetValue(key, StringComparison.OrdinalIgnoreCase) is JValue j ? j.Value?.ToString() : null;
	public double Num(string key, double def = 0) => double.TryParse(Q(key), NumberStyles.Float, CultureInfo.InvariantCulture, out var d) ? d : def;
	public JObject User => Api.AppUser(this, false);
	public string Base => $"{Http.Request.Scheme}://{Http.Request.Host}";
}

public static class Api
{
	static readonly List<(string Method, string[] Pattern, Func<Ctx, object> Run)> Actions = new();
	static readonly StringComparison IC = StringComparison.OrdinalIgnoreCase;

	static void On(string method, string pattern, Func<Ctx, object> run) => Actions.Add((method, pattern.Split('/'), run));

	public static void Map(WebApplication app)
	{
		app.Map("/fenrorio/{**path}", (HttpContext http, Store db, string path) => Handle(http, db, path ?? "", true));
		Actions.Clear();
		On("POST", "Account/Login", c => Identity.Session(c, false));
		On("POST", "Account/Refresh", c => Identity.Session(c, true));
		On("GET", "Applications/Current", c =>
		{
			var a = c.Db.Expand("Applications", c.App);
			if (Store.Str(a, "Settings.AzureNotificationHubConnectionString") == null) a["Settings"] = new JObject { ["AzureNotificationHubName"] = Store.Str(a, "Settings.AzureNotificationHubName") ?? "fenrorio", ["AzureNotificationHubConnectionString"] = $"Endpoint={c.Base}/hub/" };
			return a;
		});
		On("GET", "Applications/VisibleInBrilaRix", c => List(c, "Applications", c.Db.Set("Applications").Where(a => (bool?)a["VisibleInBrilaRix"] == true)));
		On("GET", "ApplicationUsers/Me", c => AppUser(c, true) is JObject u ? c.Db.Expand("ApplicationUsers", u) : throw new ApiError(401, "Usuário não autenticado"));
		On("POST", "ApplicationUserGroups/AddUser", c => AddToGroups(c, new[] { c.Q("GroupId") }, "ApplicationUsers", "Groups").FirstOrDefault());
		On("POST", "ApplicationUserGroups/AddUsersInGroups", c => AddToGroups(c, Strings(c.Body?["GroupListIds"]), "ApplicationUsers", "Groups").Count > 0);
		On("POST", "ApplicationUserGroups/AddDataItem", c => AddToGroups(c, new[] { c.Q("GroupId") }, "DataItems", "ApplicationUserGroups").Count > 0);
		On("GET", "DataItems/Search", Search);
		On("GET", "DataItems/ByLocation", ByLocation);
		On("GET", "DataItems/ByCollaboratorEmail", c => List(c, "DataItems", ByCollaborator(c)));
		On("GET", "DataItems/ByCollaboratorEmail/$count", c => Count(c, "DataItems", ByCollaborator(c).Where(x => c.Q("dataItemType") is not string t || (string)x["Type"] == t)));
		On("GET", "DataItems/ByTag", c => List(c, "DataItems", Rel(c, "TagDataItemRelations", "TagId", c.Q("tagId"), "DataItem").Select(id => c.Db.Find("DataItems", id)).Where(x => x != null)));
		On("*", "DataItems/{id}/TimeBoxes", TimeBoxes);
		On("GET", "Groups/WithDataItems", GroupsWithItems);
		On("GET", "Groups/WithRelations", c => List(c, "Groups", c.Db.Set("Groups").Where(g => Match(g, "DataStoreId", c.Q("dataStoreId")) && Match(g, "Type", c.Q("dataItemType")))));
		On("GET", "ApplicationUserInteractionRatings/DataItemRatings", Ratings);
		On("POST", "ApplicationUserNotifications/{id}/MarkAsRead", c => MarkRead(c, c.Db.Find("ApplicationUserNotifications", c.Id) is JObject n ? new[] { n } : throw new ApiError(404, "Notificação não encontrada")));
		On("POST", "ApplicationUserNotifications/MarkAllAsRead", c => MarkRead(c, c.Db.Set("ApplicationUserNotifications").Where(n => (string)n["ApplicationUserId"] == (c.Q("userId") ?? (string)c.User?["Id"])).ToList()));
		On("POST", "Notifications/Send", SendNotification);
		On("POST", "NotificationInstallations/Register", c => ThirdParty.Register(c.Db, c.Q("token") ?? c.Q("deviceToken"), c.Q("platform"), c.Body?["tags"], (string)c.User?["Id"]));
		On("POST", "NotificationInstallations/Unregister", c => c.Db.Set("HubRegistrations").RemoveAll(r => r["Id"]?.ToString() == c.Q("token") || (c.User != null && (string)r["ApplicationUserId"] == (string)c.User["Id"])) > 0);
		On("POST", "Emails/InvitedApp", SendEmails);
		On("POST", "Emails/InvitedEvent", SendEmails);
		On("*", "Storage/SasUri", c => ThirdParty.UploadUri(c, c.Q("fileName"), c.Q("extension")));
		On("GET", "DataStores/{id}/FinancialParameters", c => c.Db.Find("DataStores", c.Id) is JObject d ? d["FinancialParameters"] ?? new JObject { ["MaxDaysToRefund"] = d["MaxDaysToRefund"] ?? 0 } : null);
		On("GET", "Customers/ByEmail", c => c.Db.Set("Customers").FirstOrDefault(x => string.Equals(Store.Str(x, "Email") ?? Store.Str(x, "Person.Email"), c.Q("email"), IC)));
		On("*", "Appointments/ByUser", c => List(c, "Appointments", c.Db.Set("Appointments").Where(a => Store.Str(a, "User.UserApplicationInfo.ApplicationUserId") == (Store.Str(c.Body, "UserApplicationInfo.ApplicationUserId") ?? c.Q("applicationUserId")))));
		On("GET", "Schedules/TimeZones", c => TimeZoneInfo.GetSystemTimeZones().Select(z => new { z.Id, z.DisplayName, z.StandardName, z.BaseUtcOffset }));
		On("GET", "Publications", c => List(c, "Publications", c.Db.Set("Publications").Where(p => c.Q("showOnlyPaidDataItems") != "true" || Store.Str(p, "DataItemId") is not string id || Paid(c).Contains(id))));
		On("POST", "ChatMessages/Send", SendChat);
		ThirdParty.Actions(On);
	}

	public static async Task Handle(HttpContext http, Store db, string path, bool requireApp)
	{
		using var reader = new StreamReader(http.Request.Body);
		var text = await reader.ReadToEndAsync();
		object result;
		try
		{
			var c = new Ctx { Http = http, Db = db, Seg = path.Trim('/').Split('/').Select(Uri.UnescapeDataString).ToArray(), Body = Store.Parse(text) };
			lock (db.Lock)
			{
				c.App = db.Set("Applications").FirstOrDefault(a => (string)a["AppId"] == http.Request.Headers["AppId"] && (string)a["AppSecret"] == http.Request.Headers["AppSecret"]);
				if (requireApp && c.App == null) throw new ApiError(401, "Aplicação não autorizada: AppId ou AppSecret inválido");
				result = Dispatch(c);
			}
		}
		catch (ApiError e) { result = new Res(e.Status, new { message = e.Message }); }
		catch (Exception e) when (e is FormatException or Newtonsoft.Json.JsonException or InvalidCastException or ArgumentException) { result = new Res(400, new { message = e.Message }); }
		catch (Exception e) { Console.Error.WriteLine(e); result = new Res(500, new { message = e.Message }); }
		var res = result as Res ?? (result == null ? new Res(404, new { message = "Registro não encontrado" }) : new Res(200, result));
		http.Response.StatusCode = res.Status;
		if (res.Body is byte[] bytes) { http.Response.ContentType = "application/pdf"; await http.Response.Body.WriteAsync(bytes); }
		else if (res.Body != null) { http.Response.ContentType = "application/json; charset=utf-8"; await http.Response.WriteAsync(Store.Json(res.Body)); }
	}

	static object Dispatch(Ctx c)
	{
		foreach (var (method, pattern, run) in Actions)
		{
			if ((method != "*" && method != c.Method) || pattern.Length != c.Seg.Length) continue;
			string id = null;
			if (pattern.Select((p, i) => p == "{id}" ? (id = c.Seg[i]) != null : p.Equals(c.Seg[i], IC)).All(x => x)) { c.Id = id; return run(c); }
		}
		var set = c.Seg[0];
		var op = c.Seg.Length > 1 ? c.Seg[1] : null;
		if (c.Seg.Length > 2 || set == "") return null;
		switch (c.Method, op)
		{
			case ("GET", null): return List(c, set, c.Db.Set(set));
			case ("POST", null): return new Res(201, c.Db.Expand(set, Create(c, set, c.Body)));
			case ("GET", "$count"): return Count(c, set, c.Db.Set(set));
			case ("POST", "CreateMany"): return Items(c).Select(x => Create(c, set, x)).ToList();
			case ("PATCH" or "PUT" or "POST", "UpdateMany"):
				return Items(c).Select(x => c.Db.Find(set, Store.Str(x, "Id")) is JObject e ? c.Db.Save(set, Prepare(set, x, e), e) : throw new ApiError(404, $"Registro {Store.Str(x, "Id")} não encontrado")).ToList();
			case ("POST" or "DELETE", "DeleteMany"): return Strings(c.Body).Count(id => c.Db.Delete(set, id)) > 0;
			case ("GET", _): return c.Db.Find(set, op) is JObject found ? c.Db.Expand(set, found) : null;
			case ("PATCH", _): return c.Db.Find(set, op) is JObject old ? c.Db.Save(set, Prepare(set, c.Body, old), old) : null;
			case ("PUT", _): return c.Db.Save(set, WithId(c.Body, op), c.Db.Find(set, op));
			case ("DELETE", _): return c.Db.Delete(set, op) ? new Res(204) : null;
		}
		return new Res(405, new { message = "Método não suportado" });
	}

	static JToken WithId(JToken body, string id) { if (body is JObject o) o["Id"] = id; return body; }
	static IEnumerable<JToken> Items(Ctx c) => c.Body as JArray ?? throw new ApiError(400, "Uma lista era esperada");
	public static List<string> Strings(JToken t) => t is JArray a ? a.Select(x => x.ToString()).ToList() : new List<string>();
	static bool Match(JObject o, string field, string value) => value == null || o[field] == null || string.Equals(Store.Str(o, field), value, IC);

	public static JObject Create(Ctx c, string set, JToken input)
	{
		if (input is not JObject o) throw new ApiError(400, "Corpo da requisição inválido");
		if (c.User is JObject u && o["ApplicationUserId"] == null && c.Db.TypeOf(set)?.GetProperty("ApplicationUserId") != null) o["ApplicationUserId"] = u["Id"];
		if (set.Equals("ApplicationUserRelationships", IC))
			o["RelationId"] ??= c.Db.Set(set).FirstOrDefault(r => (string)r["UserId"] == (string)o["OtherUserId"] && (string)r["OtherUserId"] == (string)o["UserId"])?["RelationId"] ?? Guid.NewGuid().ToString();
		if (set.Equals("Appointments", IC) && Store.Str(o, "Start.DateTime") is string start && TimeSpan.TryParse(Store.Str(o, "Duration"), CultureInfo.InvariantCulture, out var d))
			o["End"] = new JObject { ["DateTime"] = DateTimeOffset.Parse(start, CultureInfo.InvariantCulture).Add(d).ToString("o"), ["LocalDateTime"] = DateTime.Parse(Store.Str(o, "Start.LocalDateTime") ?? start, CultureInfo.InvariantCulture).Add(d).ToString("s") };
		var saved = c.Db.Save(set, Prepare(set, o, null));
		if (set.Equals("FinancialRequests", IC) && saved["Items"] is JArray items)
		{
			decimal total = 0;
			foreach (var i in items.OfType<JObject>())
			{
				i["FinancialRequestId"] = saved["Id"];
				i.Remove("Id");
				var price = (decimal?)i["FinalPrice"] ?? (decimal?)i.SelectToken("Price.FinalPrice") ?? 0;
				total += price * ((int?)i["Quantity"] ?? 1);
				c.Db.Save("FinancialRequestItems", i);
			}
			saved.Remove("Items");
			saved = c.Db.Save(set, new JObject { ["TotalRequest"] = total, ["TrackingCode"] = new JObject { ["Number"] = c.Db.Set(set).Count } }, saved);
		}
		return saved;
	}

	static JToken Prepare(string set, JToken body, JObject existing)
	{
		if (body is not JObject o) return body;
		if (existing != null) foreach (var p in o.Descendants().OfType<JProperty>().Where(p => p.Value.ToString().StartsWith("0001-01-01T00:00:00")).ToList()) p.Remove();
		if (set.Equals("ApplicationUsers", IC) && new[] { "IDD", "DDD", "PhoneNumber" }.Any(k => o[k] != null))
			o["Phone"] = new JObject { ["IDD"] = o["IDD"] ?? existing?.SelectToken("Phone.IDD"), ["DDD"] = o["DDD"] ?? existing?.SelectToken("Phone.DDD"), ["PhoneNumber"] = o["PhoneNumber"] ?? existing?.SelectToken("Phone.PhoneNumber") };
		if (set.Equals("Customers", IC) && o["Person"] is JObject person)
		{
			foreach (var k in new[] { "FirstName", "LastName", "Email" }) if (person[k] != null) o[k] = person[k];
			o["FullName"] = $"{o["FirstName"] ?? existing?["FirstName"]} {o["LastName"] ?? existing?["LastName"]}".Trim();
		}
		return o;
	}

	public static object List(Ctx c, string set, IEnumerable<JObject> items) =>
		OData.Apply(items.ToList().Select(x => View(c, set, c.Db.Expand(set, x))), k => c.Http.Request.Query[k].FirstOrDefault()).ToList();

	static object Count(Ctx c, string set, IEnumerable<JObject> items) =>
		OData.Apply(items.ToList().Select(x => c.Db.Expand(set, x)), k => k == "$filter" ? c.Http.Request.Query[k].FirstOrDefault() : null).Count();

	static JObject View(Ctx c, string set, JObject x)
	{
		if (set.Equals("ChatMessages", IC) && c.User is JObject me)
		{
			x["SentBySelfUser"] = (string)x["FromId"] == (string)me["Id"];
			x["IsIncoming"] = !(bool)x["SentBySelfUser"];
		}
		return x;
	}

	public static JObject AppUser(Ctx c, bool create)
	{
		var identity = Identity.UserOf(c.Http, c.Db);
		if (identity == null || c.App == null) return null;
		var email = (string)identity["Email"];
		var user = c.Db.Set("ApplicationUsers").FirstOrDefault(u => string.Equals((string)u["Email"], email, IC) && (string)u["ApplicationId"] == (string)c.App["Id"]);
		if (user != null || !create) return user;
		return c.Db.Save("ApplicationUsers", new JObject
		{
			["FirstName"] = identity["FirstName"], ["LastName"] = identity["LastName"], ["Email"] = email, ["ImageUri"] = identity["ImageUri"],
			["ApplicationId"] = c.App["Id"], ["IdentityUserId"] = identity["Id"]
		});
	}

	static List<JObject> AddToGroups(Ctx c, IEnumerable<string> groupIds, string set, string field)
	{
		var groups = groupIds.Select(id => c.Db.Find("ApplicationUserGroups", id) ?? throw new ApiError(404, "Grupo não encontrado")).ToList();
		foreach (var target in Strings(c.Body?["UserIds"]))
		{
			var e = c.Db.Find(set, target) ?? throw new ApiError(404, $"Registro {target} não encontrado");
			var list = e[field] as JArray ?? new JArray();
			foreach (var g in groups.Where(g => !list.Any(x => (string)x["Id"] == (string)g["Id"]))) list.Add(g.DeepClone());
			c.Db.Save(set, new JObject { [field] = list }, e);
		}
		return groups;
	}

	static IEnumerable<string> Rel(Ctx c, string set, string key, string value, string target) =>
		c.Db.Set(set).Where(r => Store.Str(r, key) == value).Select(r => Store.Str(r, target + "Id") ?? Store.Str(r, target + ".Id")).Where(x => x != null).Distinct();

	static IEnumerable<JObject> InStore(Ctx c) => c.Db.Set("DataItems").Where(x => Match(x, "DataStoreId", c.Q("dataStoreId")));

	static object Search(Ctx c)
	{
		var words = (c.Q("q") ?? c.Q("text") ?? "").Split(' ', StringSplitOptions.RemoveEmptyEntries);
		return List(c, "DataItems", InStore(c).Where(x =>
		{
			var text = string.Join(" ", x.Descendants().OfType<JValue>().Where(v => v.Type == JTokenType.String).Select(v => (string)v));
			return words.All(w => text.Contains(w, IC));
		}));
	}

	static (double Lat, double Lng)? Position(JObject item) => item.DescendantsAndSelf().OfType<JObject>()
		.Select(o => (Lat: (double?)(o.GetValue("Latitude", IC) as JValue), Lng: (double?)(o.GetValue("Longitude", IC) as JValue)))
		.Where(p => p.Lat is double a && p.Lng is double b && (a != 0 || b != 0)).Select(p => ((double, double)?)(p.Lat.Value, p.Lng.Value)).FirstOrDefault();

	public static double Distance(double lat1, double lng1, double lat2, double lng2)
	{
		double R(double d) => d * Math.PI / 180;
		var h = Math.Pow(Math.Sin(R(lat2 - lat1) / 2), 2) + Math.Cos(R(lat1)) * Math.Cos(R(lat2)) * Math.Pow(Math.Sin(R(lng2 - lng1) / 2), 2);
		return 2 * 6371000 * Math.Asin(Math.Sqrt(h));
	}

	static object ByLocation(Ctx c)
	{
		double lat = c.Num("lat", c.Num("latitude")), lng = c.Num("lng", c.Num("longitude"));
		var rows = InStore(c).Where(x => Match(x, "Type", c.Q("dataItemType")) && (c.Q("groupId") == null || Store.Str(x, "GroupTypeId") == c.Q("groupId")))
			.Select(x => c.Db.Expand("DataItems", x)).Select(x => (Item: x, Pos: Position(x))).Where(r => r.Pos != null)
			.Select(r => new JObject { ["DataItem"] = r.Item, ["Distance"] = Math.Round(Distance(lat, lng, r.Pos.Value.Lat, r.Pos.Value.Lng)), ["Schedule"] = r.Item["Schedule"] })
			.OrderBy(r => (double)r["Distance"]).Skip((int)c.Num("skip"));
		return rows.Take((int)c.Num("take", c.Num("$top", int.MaxValue))).ToList();
	}

	static IEnumerable<JObject> ByCollaborator(Ctx c)
	{
		var email = c.Q("email");
		var collaborated = Rel(c, "CollaboratorUserLevels", "Identity", email, "DataItem").ToHashSet();
		var owners = c.Db.Set("ApplicationUsers").Where(u => string.Equals((string)u["Email"], email, IC)).Select(u => (string)u["Id"]).ToHashSet();
		return InStore(c).Where(x => collaborated.Contains((string)x["Id"]) || owners.Contains(Store.Str(x, "ApplicationUserId") ?? ""));
	}

	static object TimeBoxes(Ctx c)
	{
		var item = c.Db.Find("DataItems", c.Id) ?? throw new ApiError(404, "Item não encontrado");
		var day = DateTime.Parse(c.Q("Start") ?? c.Q("start") ?? DateTime.Today.ToString("s"), CultureInfo.InvariantCulture).Date;
		var schedule = c.Db.Find("Schedules", Store.Str(item, "ScheduleId")) ?? item["Schedule"] as JObject;
		var span = TimeSpan.TryParse(Store.Str(item, "AgendaInfo.AppointmentConfig.TimeSpent"), CultureInfo.InvariantCulture, out var t) && t > TimeSpan.Zero ? t : TimeSpan.FromMinutes(30);
		var taken = c.Db.Set("Appointments").Where(a => Store.Str(a, "DataItemId") == (string)item["Id"] && Store.Str(a, "Status") != "Canceled")
			.Select(a => (Start: DateTime.Parse(Store.Str(a, "Start.LocalDateTime") ?? Store.Str(a, "Start.DateTime"), CultureInfo.InvariantCulture),
				End: DateTime.Parse(Store.Str(a, "End.LocalDateTime") ?? Store.Str(a, "End.DateTime") ?? Store.Str(a, "Start.DateTime"), CultureInfo.InvariantCulture))).ToList();
		var boxes = new List<JObject>();
		foreach (var cfg in (schedule?["Configs"] as JArray ?? new JArray()).OfType<JObject>())
		{
			var dow = Store.Str(cfg, "DayOfWeek");
			if (dow != day.DayOfWeek.ToString() && dow != ((int)day.DayOfWeek).ToString()) continue;
			var end = day + TimeSpan.Parse(Store.Str(cfg, "End"), CultureInfo.InvariantCulture);
			for (var s = day + TimeSpan.Parse(Store.Str(cfg, "Start"), CultureInfo.InvariantCulture); s + span <= end; s += span)
				if (!taken.Any(a => a.Start < s + span && s < (a.End > a.Start ? a.End : a.Start + span)))
					boxes.Add(new JObject { ["Start"] = Zone(s), ["End"] = Zone(s + span) });
		}
		return boxes;
	}

	static JObject Zone(DateTime local) => new() { ["DateTime"] = DateTime.SpecifyKind(local, DateTimeKind.Utc).ToString("o"), ["LocalDateTime"] = local.ToString("s") };

	static object GroupsWithItems(Ctx c)
	{
		var ids = InStore(c).Where(x => Match(x, "Type", c.Q("dataItemType"))).Select(x => Store.Str(x, "GroupTypeId")).Where(x => x != null).ToHashSet();
		return c.Db.Set("Groups").Where(g => ids.Contains((string)g["Id"])).Select(g => c.Db.Expand("Groups", g))
			.Skip((int)c.Num("skip")).Take((int)c.Num("take", int.MaxValue)).ToList();
	}

	static object Ratings(Ctx c) => c.Db.Set("ApplicationUserInteractionRatings").Where(r => Match(r, "DataStoreId", c.Q("dataStoreId")))
		.GroupBy(r => Store.Str(r, "DataItemId")).Select(g => (Item: c.Db.Find("DataItems", g.Key), Avg: g.Average(r => (double?)r["Value"] ?? 0), N: g.Count()))
		.Where(x => x.Item != null).OrderByDescending(x => x.Avg).ThenByDescending(x => x.N).Skip((int)c.Num("skip")).Take((int)c.Num("take", int.MaxValue))
		.Select(x => new JObject { ["DataItem"] = c.Db.Expand("DataItems", x.Item), ["Rating"] = Math.Round(x.Avg, 1), ["MessageSimpleRating"] = $"{x.Avg:0.0} ({x.N} avaliações)" }).ToList();

	static object MarkRead(Ctx c, IList<JObject> items)
	{
		foreach (var n in items) c.Db.Save("ApplicationUserNotifications", new JObject { ["ReadData"] = new JObject { ["Read"] = true, ["ReadDate"] = DateTimeOffset.UtcNow.ToString("o") } }, n);
		return new Res(204);
	}

	static object SendNotification(Ctx c)
	{
		var note = c.Db.Save("ApplicationNotifications", c.Body?["ApplicationNotification"] ?? throw new ApiError(400, "Notificação ausente"));
		var sent = new List<JObject>();
		foreach (var uid in Strings(c.Body["UsersIds"]))
		{
			sent.Add(c.Db.Save("ApplicationUserNotifications", new JObject
			{
				["ApplicationUserId"] = uid, ["NotificationId"] = note["Id"], ["ApplicationId"] = note["ApplicationId"] ?? c.App["Id"],
				["SentData"] = new JObject { ["SentDate"] = DateTime.UtcNow.ToString("o") }, ["ReadData"] = new JObject { ["Read"] = false }
			}));
			ThirdParty.Push(c.Db, uid, note);
		}
		return sent.Count;
	}

	static object SendEmails(Ctx c)
	{
		var to = Strings(c.Body?["ToEmailList"]).Where(e => e.Contains('@')).ToList();
		foreach (var e in to)
		{
			Console.WriteLine($"[e-mail] para {e}: convite de {Store.Str(c.Body, "InvitedByUserName")} para {Store.Str(c.Body, "EventName") ?? Store.Str(c.Body, "AppName")}");
			c.Db.Save("SentEmails", new JObject { ["To"] = e, ["Command"] = c.Body.DeepClone() });
		}
		return to.Count > 0;
	}

	static HashSet<string> Paid(Ctx c) => c.Db.Set("FinancialRequests")
		.Where(f => (bool?)f.SelectToken("FinancialStatusPresentation.IsPaid") == true && c.User is JObject u && string.Equals(Store.Str(c.Db.Expand("FinancialRequests", f), "Customer.Email"), (string)u["Email"], IC))
		.SelectMany(f => (c.Db.Expand("FinancialRequests", f)["Items"] as JArray ?? new JArray()).Select(i => Store.Str(i, "FromItem.Id"))).Where(x => x != null).ToHashSet();

	static object SendChat(Ctx c)
	{
		var me = c.User ?? throw new ApiError(401, "Usuário não autenticado");
		var to = c.Q("ToId");
		var rel = c.Db.Set("ApplicationUserRelationships").FirstOrDefault(r => new[] { (string)r["UserId"], (string)r["OtherUserId"] }.OrderBy(x => x)
			.SequenceEqual(new[] { (string)me["Id"], to }.OrderBy(x => x)));
		rel ??= Create(c, "ApplicationUserRelationships", new JObject { ["UserId"] = me["Id"], ["OtherUserId"] = to });
		return c.Db.Save("ChatMessages", new JObject { ["RelationId"] = rel["RelationId"], ["FromId"] = me["Id"], ["ToId"] = to, ["Text"] = c.Q("Content"), ["Date"] = DateTime.UtcNow.ToString("o") });
	}
}
