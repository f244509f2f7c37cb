// Stand-in for the third parties the backend reaches: SMS codes, invoices, postal codes, places, blob uploads, push hub and partner logins.
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json.Linq;

namespace FenroRio.Server;

public static class ThirdParty
{
	static readonly byte[] Key = RandomNumberGenerator.GetBytes(32);
	static readonly Dictionary<string, (byte[] Data, string Type)> Files = new();
	static readonly StringComparison IC = StringComparison.OrdinalIgnoreCase;

	public static void Map(WebApplication app)
	{
		app.MapPut("/uploads/{name}", async (HttpContext h, string name) =>
		{
			if (h.Request.Query["sig"] != Sign(name)) return Results.Json(new { message = "Assinatura inválida" }, statusCode: 403);
			using var ms = new MemoryStream();
			await h.Request.Body.CopyToAsync(ms);
			// Uploaded files are held only in this process's memory and are lost when it stops,
			// unlike a storage service. The signature covers just the name, with no expiry or
			// permissions, and request headers other than the content type are ignored.
			lock (Files) Files[name] = (ms.ToArray(), h.Request.ContentType ?? "application/octet-stream");
			return Results.Created($"/uploads/{name}", null);
		});
		app.MapGet("/uploads/{name}", (string name) => { lock (Files) return Files.TryGetValue(name, out var f) ? Results.Bytes(f.Data, f.Type) : Results.NotFound(); });
		app.MapPost("/hub/{hub}/registrations", async (HttpContext h, Store db) =>
		{
			var body = Store.Parse(await new StreamReader(h.Request.Body).ReadToEndAsync());
			lock (db.Lock) return Results.Json(new { registrationId = (string)Register(db, Store.Str(body, "pnsHandle"), null, body?["tags"], null)["Id"] });
		});
		app.MapGet("/hub/{device}/messages", (Store db, string device) =>
		{
			lock (db.Lock)
			{
				var list = db.Set("HubMessages").Where(m => (string)m["DeviceToken"] == device).ToList();
				list.ForEach(m => db.Set("HubMessages").Remove(m));
				return Results.Text(Store.Json(list), "application/json");
			}
		});
		app.MapGet("/iugu/invoices/{id}", (Store db, string id) => { lock (db.Lock) return PayPage(db.Find("IuguInvoices", id)); });
	}

	public static void Actions(Action<string, string, Func<Ctx, object>> on)
	{
		on("POST", "Twilio/VerifyNumber", c =>
		{
			var digits = new string((c.Q("ToNumber") ?? "").Where(char.IsDigit).ToArray());
			if (digits.Length < 10) throw new ApiError(400, "Número de telefone inválido");
			var number = "+" + (digits.Length <= 11 ? "55" : "") + digits;
			var code = RandomNumberGenerator.GetInt32(0, 100000).ToString("D5");
			// No SMS is sent. The code is only written to the console and kept in SentSms, and the
			// action also returns it to the caller.
			Console.WriteLine($"[SMS] para {number}: {c.Q("IdentityCompany")}: seu código de verificação é {code}");
			c.Db.Save("SentSms", new JObject { ["To"] = number, ["Code"] = code });
			return code;
		});
		on("POST", "Iugu/Invoices/BankSlip", c => Invoice(c, "bank_slip"));
		on("POST", "Iugu/Invoices/CreditCard", c => Invoice(c, "credit_card"));
		on("GET", "Iugu/Invoices/{id}", c => c.Db.Find("IuguInvoices", c.Id) is JObject i && (c.Q("dataStoreId") is not string ds || Store.Str(i, "DataStoreId") == ds) ? i : null);
		on("GET", "Location/PostalCode/{id}", c =>
		{
			var cep = new string(c.Id.Where(char.IsDigit).ToArray());
			var row = cep.Length == 8 ? c.Db.Set("PostalCodes").FirstOrDefault(p => new string(((string)p["PostalCode"] ?? "").Where(char.IsDigit).ToArray()) == cep) : null;
			return row == null ? new JObject { ["Error"] = true } : new JObject
			{
				["Error"] = false, ["PostalCode"] = row["PostalCode"], ["AddressLine1"] = row["AddressLine1"], ["District"] = row["District"], ["City"] = row["City"], ["StateProvince"] = row["StateProvince"]
			};
		});
		on("GET", "Location/StateProvinces", c => c.Db.Set("StateProvinces").OrderBy(s => (string)s["Name"]).ToList());
		on("GET", "Places/Autocomplete", c => new JObject { ["AutoCompletePlaces"] = new JArray(Places(c.Db).Where(p => (c.Q("text") ?? c.Q("input") ?? "").Split(' ', StringSplitOptions.RemoveEmptyEntries).All(w => p.Text.Contains(w, IC)))
			.Take(10).Select(p => new JObject { ["Description"] = p.Text, ["PlaceId"] = p.Id })) });
		on("GET", "Places/{id}", c => Places(c.Db).FirstOrDefault(p => p.Id == c.Id) is { Id: not null } p ? Detail(p.Id, p.Text, p.Row) : null);
		on("POST", "Soldevo/Login", c =>
		{
			var user = c.Db.Set("SoldevoUsers").FirstOrDefault(u => string.Equals((string)u["Username"], c.Q("Username"), IC) && (string)u["Password"] == c.Q("Password"));
			return user == null ? new JObject { ["Authenticated"] = false } : new JObject { ["Authenticated"] = true, ["Clinic"] = user["Clinic"], ["User"] = user };
		});
		on("POST", "Soldevo/{id}/{id}/Password", c => Password(c));
		on("POST", "Soldevo/MedicalReports/Search", Reports);
		on("GET", "Soldevo/MedicalReports/{id}/Pdf", c => c.Db.Find("SoldevoMedicalReports", c.Id) is JObject r ? new Res(200, Pdf(r)) : null);
		on("GET", "Soldevo/SatisfactionSurvey/Questions", c => Api.List(c, "SoldevoSatisfactionSurveyQuestions", c.Db.Set("SoldevoSatisfactionSurveyQuestions")));
		on("POST", "Evrodex/ValidateLogin", c =>
		{
			var reg = c.Q("Registration") ?? c.Q("Username");
			var user = c.Db.Set("EvrodexUsers").FirstOrDefault(u => (string)u["Registration"] == reg && (string)u["Password"] == c.Q("Password"));
			return user == null ? new JObject { ["Authenticated"] = 0, ["ErrorMessage"] = "Matrícula ou senha inválida" }
				: new JObject { ["Authenticated"] = 1, ["Url"] = user["Url"], ["ListMenu"] = user["ListMenu"] ?? new JArray() };
		});
		on("*", "Evrodex/Logoff", c => new Res(204));
		on("*", "Soldevo/{id}", c => Partner(c, c.Seg[1], null));
		on("*", "Soldevo/{id}/{id}", c => Partner(c, c.Seg[1], c.Seg[2]));
		on("GET", "Soldevo/{id}/{id}/{id}", Children);
	}

	static object Partner(Ctx c, string kind, string id)
	{
		var set = "Soldevo" + kind;
		// A partner records when a collect was requested.
		if (id == null && c.Method == "POST" && set == "SoldevoCollects" && c.Body is JObject collect && collect["SolicitationDate"] is not JValue { Value: not null })
			collect["SolicitationDate"] = DateTime.Now.ToString("s");
		// A responsible's update carries its pets.
		if (id != null && c.Method == "PUT" && set == "SoldevoResponsibles" && c.Body?["Pets"] is JArray pets)
			foreach (var pet in pets.OfType<JObject>()) c.Db.Save("SoldevoPets", pet, c.Db.Find("SoldevoPets", Store.Str(pet, "Id")));
		if (id == null) return c.Method == "POST" ? Api.Create(c, set, c.Body) != null : Api.List(c, set, c.Db.Set(set));
		return c.Method switch
		{
			"GET" => c.Db.Find(set, id),
			"PUT" or "PATCH" => c.Db.Find(set, id) is JObject e ? c.Db.Save(set, c.Body, e) != null : null,
			"POST" => Api.Create(c, set, c.Body) != null,
			_ => new Res(405, new { message = "Método não suportado" })
		};
	}

	static object Children(Ctx c)
	{
		var set = "Soldevo" + c.Seg[3];
		var list = (List<JObject>)Api.List(c, set, c.Db.Set(set).Where(x => x.Properties().Any(p => p.Name.EndsWith("Id") && p.Value is JValue v && v.Value?.ToString() == c.Seg[2])).OrderByDescending(x => Store.Str(x, "CreatedAt")));
		return int.TryParse(c.Q("start"), out var s) ? list.Skip(s).Take((int)c.Num("amount", int.MaxValue)).ToList() : list;
	}

	static object Reports(Ctx c)
	{
		bool Has(JObject r, string field, string key) => c.Q(key) is not string v || v == "" || (Store.Str(r, field) ?? "").Contains(v, IC);
		return c.Db.Set("SoldevoMedicalReports").Where(r => (c.Q("TargetId") is not string t || Store.Str(r, "ClinicId") == t || Store.Str(r, "Responsible.Id") == t || Store.Str(r, "Pet.Id") == t)
				&& Has(r, "Pet.Name", "PetName") && Has(r, "Responsible.Name", "ResponsibleName"))
			.OrderByDescending(r => Store.Str(r, "MedicalReportDate")).Skip((int)c.Num("Start")).Take((int)c.Num("Amount", int.MaxValue)).ToList();
	}

	static byte[] Pdf(JObject report)
	{
		var lines = new[] { $"Laudo {report["Id"]}", $"Pet: {Store.Str(report, "Pet.Name")}", $"Responsavel: {Store.Str(report, "Responsible.Name")}", $"Data: {report["MedicalReportDate"]}", $"Situacao: {report["Status"]}" };
		var text = string.Concat(lines.Select((l, i) => $"BT /F1 12 Tf 50 {780 - i * 20} Td ({l.Replace("\\", "").Replace("(", "").Replace(")", "")}) Tj ET\n"));
		var objs = new[] { "<< /Type /Catalog /Pages 2 0 R >>", "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
			"<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Contents 4 0 R /Resources << /Font << /F1 5 0 R >> >> >>",
			$"<< /Length {Encoding.Latin1.GetByteCount(text)} >>\nstream\n{text}endstream", "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica >>" };
		var sb = new StringBuilder("%PDF-1.4\n");
		var offsets = new List<int>();
		for (int i = 0; i < objs.Length; i++) { offsets.Add(Encoding.Latin1.GetByteCount(sb.ToString())); sb.Append($"{i + 1} 0 obj\n{objs[i]}\nendobj\n"); }
		var xref = Encoding.Latin1.GetByteCount(sb.ToString());
		sb.Append($"xref\n0 {objs.Length + 1}\n0000000000 65535 f \n").Append(string.Concat(offsets.Select(o => $"{o:D10} 00000 n \n")));
		sb.Append($"trailer\n<< /Size {objs.Length + 1} /Root 1 0 R >>\nstartxref\n{xref}\n%%EOF\n");
		return Encoding.Latin1.GetBytes(sb.ToString());
	}

	static object Password(Ctx c)
	{
		var set = "Soldevo" + c.Seg[1];
		var e = c.Db.Find(set, c.Seg[2]) ?? throw new ApiError(404, "Cadastro não encontrado");
		if ((string)e["Password"] != c.Q("OldPassword")) throw new ApiError(400, "Senha atual incorreta");
		c.Db.Save(set, new JObject { ["Password"] = c.Q("NewPassword") }, e);
		foreach (var u in c.Db.Set("SoldevoUsers").Where(u => Store.Str(u, c.Seg[1].TrimEnd('s') + ".Id") == c.Seg[2] || (string)u["Id"] == c.Seg[2]).ToList())
			c.Db.Save("SoldevoUsers", new JObject { ["Password"] = c.Q("NewPassword"), [c.Seg[1].TrimEnd('s')] = new JObject { ["Password"] = c.Q("NewPassword") } }, u);
		return true;
	}

	static object Invoice(Ctx c, string method)
	{
		var items = (c.Body?["Items"] as JArray ?? new JArray()).OfType<JObject>().ToList();
		decimal total = items.Sum(i => ((decimal?)i["price_cents"] ?? (decimal?)i["PriceCents"] ?? 0) / 100m * ((int?)i["quantity"] ?? (int?)i["Quantity"] ?? 1));
		if (total == 0) total = Api.Strings(c.Body?["DataItemIds"]).Select(id => c.Db.Find("DataItems", id)).Sum(d => (decimal?)d?.SelectToken("Price.FinalPrice") ?? 0);
		if (total == 0 && c.Db.Find("FinancialRequests", c.Q("FinancialRequestId")) is JObject fr) total = (decimal?)fr["TotalRequest"] ?? 0;
		total = Math.Max(0, total - ((decimal?)c.Body?["Discount"] ?? 0));
		if (total <= 0) throw new ApiError(400, "Fatura sem valor a cobrar");
		var due = DateTimeOffset.TryParse(c.Q("DueDate"), CultureInfo.InvariantCulture, DateTimeStyles.None, out var d) ? d : DateTimeOffset.UtcNow.AddDays(3);
		var inv = c.Db.Save("IuguInvoices", new JObject
		{
			["DataStoreId"] = c.Q("DataStoreId"), ["FinancialRequestId"] = c.Q("FinancialRequestId"), ["Email"] = c.Q("Email"), ["PayableWith"] = method,
			["Total"] = total.ToString("C", new CultureInfo("pt-BR")), ["TotalCents"] = (long)(total * 100), ["DueDate"] = due.ToString("yyyy-MM-dd"), ["Status"] = "pending"
		});
		inv["SecureUrl"] = $"{c.Base}/iugu/invoices/{inv["Id"]}";
		inv = c.Db.Save("IuguInvoices", inv, inv);
		if (c.Db.Find("FinancialRequests", c.Q("FinancialRequestId")) is JObject order)
		{
			c.Db.Save("FinancialRequests", new JObject { ["ExternalReference"] = new JObject { ["ReferenceId"] = inv["Id"] } }, order);
			c.Db.Save("FinancialDocuments", new JObject { ["FinancialRequestId"] = order["Id"], ["DocumentNumber"] = new JObject { ["NumberAndSeriePresentation"] = $"{c.Db.Set("FinancialDocuments").Count + 1}-1" }, ["FinancialInvoices"] = new JArray { Installment(inv) } });
		}
		return inv;
	}

	static JObject Installment(JObject inv) => new() { ["Id"] = inv["Id"], ["InstallmentNumber"] = "1", ["Description"] = $"{inv["Total"]} - vencimento {inv["DueDate"]}", ["ExternalModel"] = new JObject { ["Iugu"] = new JObject { ["Invoice"] = inv.DeepClone() } } };

	static IResult PayPage(JObject inv) => inv == null ? Results.NotFound() : Results.Content(
		$"<html><head><meta charset=\"utf-8\"/><title>Fatura</title></head><body><h1>Fatura {inv["Id"]}</h1><p>Total: {inv["Total"]}</p><p>Vencimento: {inv["DueDate"]}</p><p>Situação: {((string)inv["Status"] == "paid" ? "Paga" : "Pendente")}</p>"
		+ "</body></html>", "text/html; charset=utf-8");

	static IEnumerable<(string Id, string Text, JObject Row)> Places(Store db) =>
		db.Set("Addresses").Select(a => ("addr-" + a["Id"], Store.Str(a, "FullAddress") ?? string.Join(", ", new[] { "AddressLine1", "Number", "District", "City", "StateProvince" }.Select(k => Store.Str(a, k)).Where(s => !string.IsNullOrEmpty(s))), a))
			.Concat(db.Set("PostalCodes").Select(p => ("cep-" + p["PostalCode"], $"{p["AddressLine1"]}, {p["District"]}, {p["City"]} - {p["StateProvince"]}, {p["PostalCode"]}", p)));

	static JObject Detail(string id, string text, JObject row)
	{
		JObject Part(string key, string type) => new() { ["long_name"] = Store.Str(row, key) ?? "", ["short_name"] = Store.Str(row, key) ?? "", ["types"] = new JArray(type) };
		double? Coord(string k) => (double?)(row.SelectToken("Location." + k) ?? row[k]);
		// All seven address components are always listed, with empty names where the row lacks the
		// field. A missing latitude or longitude becomes 0. The place-details format this follows
		// lists only the components that exist and gives real coordinates.
		return new JObject
		{
			["status"] = "OK",
			["result"] = new JObject
			{
				["place_id"] = id, ["formatted_address"] = text,
				["address_components"] = new JArray(Part("Number", "street_number"), Part("AddressLine1", "route"), Part("District", "sublocality"), Part("City", "administrative_area_level_2"),
					Part("StateProvince", "administrative_area_level_1"), Part("PostalCode", "postal_code"), Part("Country", "country")),
				["geometry"] = new JObject { ["location"] = new JObject { ["lat"] = Coord("Latitude") ?? 0, ["lng"] = Coord("Longitude") ?? 0 } }
			}
		};
	}

	static string Sign(string name) => Convert.ToHexString(HMACSHA256.HashData(Key, Encoding.UTF8.GetBytes(name))).ToLowerInvariant();

	public static object UploadUri(Ctx c, string fileName, string extension)
	{
		var name = Guid.NewGuid().ToString("N") + "-" + Path.GetFileName(string.IsNullOrEmpty(fileName) ? "arquivo" : fileName);
		if (!string.IsNullOrEmpty(extension) && !name.EndsWith("." + extension.TrimStart('.'), IC)) name += "." + extension.TrimStart('.');
		return $"{c.Base}/uploads/{Uri.EscapeDataString(name)}?sig={Sign(name)}";
	}

	public static JObject Register(Store db, string device, string platform, JToken tags, string userId)
	{
		if (string.IsNullOrEmpty(device)) throw new ApiError(400, "Token do dispositivo ausente");
		var old = db.Find("HubRegistrations", device);
		return db.Save("HubRegistrations", new JObject { ["Id"] = device, ["Platform"] = platform ?? Store.Str(old, "Platform") ?? "gcm", ["Tags"] = tags as JArray ?? old?["Tags"] ?? new JArray(), ["ApplicationUserId"] = userId ?? Store.Str(old, "ApplicationUserId") }, old);
	}

	public static void Push(Store db, string userId, JObject note)
	{
		foreach (var r in db.Set("HubRegistrations").Where(r => (string)r["ApplicationUserId"] == userId || Api.Strings(r["Tags"]).Contains("userId:" + userId)).ToList())
			db.Save("HubMessages", new JObject
			{
				["DeviceToken"] = r["Id"], ["notification"] = new JObject { ["title"] = note["Title"], ["body"] = note["Description"] },
				["data"] = new JObject { ["NotificationId"] = note["Id"], ["Type"] = note["Type"], ["ParameterId"] = note["ParameterId"], ["ApplicationUserId"] = userId }
			});
	}
}
