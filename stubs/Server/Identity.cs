// Stand-in for the identity server under /identity/: implicit-grant sign-in and sign-up pages, tokens and user claims.
using System.Net;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json.Linq;

namespace FenroRio.Server;

public static class Identity
{
	static readonly byte[] Key = RandomNumberGenerator.GetBytes(32);
	const int Lifetime = 3600;
	static readonly string[] Carried = { "client_id", "redirect_uri", "response_type", "scope", "state", "nonce" };

	public static void Map(WebApplication app)
	{
		app.MapGet("/identity/connect/authorize", (HttpContext h, Store db) => Page(h, db, false, null));
		app.MapPost("/identity/connect/authorize", (HttpContext h, Store db) => Submit(h, db, false));
		app.MapGet("/identity/account/register", (HttpContext h, Store db) => Page(h, db, true, null));
		app.MapPost("/identity/account/register", (HttpContext h, Store db) => Submit(h, db, true));
		app.MapGet("/identity/callback", () => Results.Content("<html><body><p>Entrada concluída.</p></body></html>", "text/html; charset=utf-8"));
	}

	static string Enc(string s) => WebUtility.HtmlEncode(s ?? "");
	static string B64(byte[] b) => Convert.ToBase64String(b).TrimEnd('=').Replace('+', '-').Replace('/', '_');

	static async Task<Dictionary<string, string>> Params(HttpContext h)
	{
		var d = h.Request.Query.ToDictionary(x => x.Key, x => x.Value.ToString());
		if (h.Request.HasFormContentType) foreach (var kv in await h.Request.ReadFormAsync()) d[kv.Key] = kv.Value.ToString();
		else if (Store.Parse(await new StreamReader(h.Request.Body).ReadToEndAsync()) is JObject j) foreach (var p in j.Properties()) d[p.Name] = p.Value.ToString();
		return d;
	}

	static JObject Client(Store db, string id, string redirect)
	{
		var c = db.Set("IdentityClients").FirstOrDefault(x => (string)x["ClientId"] == id);
		var uris = Api.Strings(c?["RedirectUris"]);
		return c != null && !string.IsNullOrEmpty(redirect) && (uris.Count == 0 || uris.Contains(redirect)) ? c : null;
	}

	static IResult Page(HttpContext h, Store db, bool register, string error, Dictionary<string, string> p = null)
	{
		p ??= h.Request.Query.ToDictionary(x => x.Key, x => x.Value.ToString());
		lock (db.Lock)
			if (Client(db, p.GetValueOrDefault("client_id"), p.GetValueOrDefault("redirect_uri")) == null)
				return Results.Content("<html><body><p>Cliente ou endereço de retorno desconhecido.</p></body></html>", "text/html; charset=utf-8", null, 400);
		var hidden = string.Concat(Carried.Where(p.ContainsKey).Select(k => $"<input type=\"hidden\" name=\"{k}\" value=\"{Enc(p[k])}\"/>"));
		var query = string.Join("&", Carried.Where(p.ContainsKey).Select(k => k + "=" + Uri.EscapeDataString(p[k])));
		var fields = (register ? "<label>Nome <input name=\"firstName\" placeholder=\"Nome\"/></label><label>Sobrenome <input name=\"lastName\" placeholder=\"Sobrenome\"/></label>" : "")
			+ "<label>E-mail <input name=\"email\" type=\"email\" placeholder=\"E-mail\"/></label><label>Senha <input name=\"password\" type=\"password\" placeholder=\"Senha\"/></label>";
		var html = $"<html><head><meta charset=\"utf-8\"/><title>{(register ? "Criar conta" : "Entrar")}</title></head><body>"
			+ $"<h1>{(register ? "Criar conta" : "Entrar")}</h1>{(error == null ? "" : $"<p class=\"error\">{Enc(error)}</p>")}"
			+ $"<form method=\"post\" action=\"/identity/{(register ? "account/register" : "connect/authorize")}\">{hidden}{fields}<button type=\"submit\">{(register ? "Criar conta" : "Entrar")}</button></form>"
			+ (register ? $"<a href=\"/identity/connect/authorize?{Enc(query)}\">Já tenho conta</a>" : $"<a href=\"/identity/account/register?{Enc(query)}\">Criar conta</a>")
			+ "</body></html>";
		return Results.Content(html, "text/html; charset=utf-8", null, error == null ? 200 : 400);
	}

	static async Task<IResult> Submit(HttpContext h, Store db, bool register)
	{
		var p = await Params(h);
		string F(string k) => p.GetValueOrDefault(k)?.Trim() ?? "";
		var email = F("email").ToLowerInvariant();
		lock (db.Lock)
		{
			var client = Client(db, F("client_id"), F("redirect_uri"));
			if (client == null) return Page(h, db, register, null, p);
			var users = db.Set("IdentityUsers");
			var user = users.FirstOrDefault(u => string.Equals((string)u["Email"], email, StringComparison.OrdinalIgnoreCase));
			if (register)
			{
				if (!email.Contains('@') || F("password").Length < 6) return Page(h, db, true, "Informe um e-mail válido e uma senha de pelo menos 6 caracteres.", p);
				if (user != null) return Page(h, db, true, "Já existe uma conta com este e-mail.", p);
				user = db.Save("IdentityUsers", new JObject { ["Email"] = email, ["UserName"] = email, ["FirstName"] = F("firstName"), ["LastName"] = F("lastName"), ["PasswordHash"] = Hash(F("password"), null), ["Claims"] = new JArray() });
			}
			else if (user == null || !Verify(db, user, F("password"))) return Page(h, db, false, "E-mail ou senha inválidos.", p);
			var t = Issue(h, db, user, F("client_id"), F("nonce"));
			// The response_type and scope sent by the client are never checked. Both an access
			// token and an id token always go in the fragment. OpenID Connect returns only an id
			// token when response_type is id_token.
			var fragment = $"access_token={t["access_token"]}&id_token={t["id_token"]}&expires_in={Lifetime}&token_type=Bearer"
				+ $"&scope={Uri.EscapeDataString(F("scope"))}" + (p.ContainsKey("state") ? "&state=" + Uri.EscapeDataString(F("state")) : "");
			return Results.Redirect(F("redirect_uri") + "#" + fragment);
		}
	}

	static string Hash(string password, byte[] salt)
	{
		salt ??= RandomNumberGenerator.GetBytes(16);
		return Convert.ToBase64String(salt) + "." + Convert.ToBase64String(Rfc2898DeriveBytes.Pbkdf2(password, salt, 10000, HashAlgorithmName.SHA256, 32));
	}

	static bool Verify(Store db, JObject user, string password)
	{
		if (user["PasswordHash"] == null && user["Password"] != null)
			db.Save("IdentityUsers", new JObject { ["PasswordHash"] = Hash((string)user["Password"], null), ["Password"] = null }, user).Remove("Password");
		user = db.Find("IdentityUsers", (string)user["Id"]);
		var parts = ((string)user["PasswordHash"] ?? ".").Split('.');
		return parts[0].Length > 0 && CryptographicOperations.FixedTimeEquals(Encoding.ASCII.GetBytes(Hash(password, Convert.FromBase64String(parts[0]))), Encoding.ASCII.GetBytes((string)user["PasswordHash"]));
	}

	static JObject Issue(HttpContext h, Store db, JObject user, string clientId, string nonce)
	{
		var now = DateTimeOffset.UtcNow;
		string Token(string kind, int seconds) => (string)db.Save("IdentityTokens", new JObject
		{
			["Id"] = B64(RandomNumberGenerator.GetBytes(32)), ["Kind"] = kind, ["UserId"] = user["Id"], ["ClientId"] = clientId, ["Expires"] = now.AddSeconds(seconds).ToUnixTimeSeconds()
		})["Id"];
		var claims = Claims(user, h);
		claims["aud"] = clientId; claims["iat"] = now.ToUnixTimeSeconds(); claims["exp"] = now.AddSeconds(Lifetime).ToUnixTimeSeconds();
		// A missing nonce is accepted and simply left out of the token. OpenID Connect requires a
		// nonce in the implicit flow.
		if (!string.IsNullOrEmpty(nonce)) claims["nonce"] = nonce;
		// The id token is signed with HS256 under a key drawn at random when the process starts.
		// OpenID Connect has HS256 tokens signed with the client's secret, so a client cannot
		// check this signature as the standard expects.
		var unsigned = B64(Encoding.UTF8.GetBytes("{\"alg\":\"HS256\",\"typ\":\"JWT\"}")) + "." + B64(Encoding.UTF8.GetBytes(claims.ToString(Newtonsoft.Json.Formatting.None)));
		return new JObject
		{
			["access_token"] = Token("access", Lifetime),
			["id_token"] = unsigned + "." + B64(HMACSHA256.HashData(Key, Encoding.ASCII.GetBytes(unsigned))), ["expires_in"] = Lifetime, ["token_type"] = "Bearer"
		};
	}

	static JObject Valid(Store db, string token, string kind) =>
		db.Find("IdentityTokens", token) is JObject t && (string)t["Kind"] == kind && (long)t["Expires"] > DateTimeOffset.UtcNow.ToUnixTimeSeconds() ? t : null;

	static string Bearer(HttpContext h) => h.Request.Headers.Authorization.ToString() is var a && a.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase) ? a[7..].Trim() : null;

	public static JObject UserOf(HttpContext h, Store db) => Valid(db, Bearer(h) ?? "", "access") is JObject t ? db.Find("IdentityUsers", (string)t["UserId"]) : null;

	public static object Session(Ctx c, bool refresh)
	{
		var t = Valid(c.Db, Bearer(c.Http) ?? c.Q("access_token") ?? "", "access") ?? throw new ApiError(401, "Sessão inválida ou expirada, entre novamente");
		if (refresh) c.Db.Save("IdentityTokens", new JObject { ["Expires"] = DateTimeOffset.UtcNow.AddSeconds(Lifetime).ToUnixTimeSeconds() }, t);
		return ServiceUser(c.Db.Find("IdentityUsers", (string)t["UserId"]), c.Http);
	}

	static JObject Claims(JObject u, HttpContext h)
	{
		var c = new JObject
		{
			["iss"] = $"{h.Request.Scheme}://{h.Request.Host}/identity", ["sub"] = u["Id"], ["email"] = u["Email"], ["preferred_username"] = u["UserName"] ?? u["Email"],
			["name"] = $"{u["FirstName"]} {u["LastName"]}".Trim(), ["given_name"] = u["FirstName"], ["family_name"] = u["LastName"], ["picture"] = u["ImageUri"]
		};
		foreach (var claim in (u["Claims"] as JArray ?? new JArray()).OfType<JObject>()) c[(string)claim["ClaimType"]] = claim["ClaimValue"];
		foreach (var p in c.Properties().Where(p => p.Value.Type == JTokenType.Null || p.Value.ToString() == "").ToList()) p.Remove();
		return c;
	}

	static JObject ServiceUser(JObject u, HttpContext h) => new()
	{
		["Id"] = u["Id"], ["UserName"] = u["UserName"] ?? u["Email"], ["Email"] = u["Email"], ["FirstName"] = u["FirstName"], ["LastName"] = u["LastName"], ["ImageUri"] = u["ImageUri"],
		["Claims"] = new JArray(Claims(u, h).Properties().Select(p => new JObject { ["ClaimType"] = p.Name, ["ClaimValue"] = p.Value.ToString() }))
	};
}
