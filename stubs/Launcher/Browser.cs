// Stand-in for the phone's web view engine: loads loopback pages, raises the web view's navigation events, and offers a page's text, fields, buttons and links.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using Xamarin.Forms;

namespace FenroRio.Launcher
{
	public class Browser
	{
		static readonly ConditionalWeakTable<WebView, Browser> pages = new ConditionalWeakTable<WebView, Browser>();
		static readonly HttpClient http = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false, UseCookies = true, CookieContainer = new CookieContainer() });
		readonly WebView view;
		object source;
		string url, html = "";
		readonly Dictionary<string, string> values = new Dictionary<string, string>();

		Browser(WebView view) => this.view = view;

		public static Browser Of(WebView view)
		{
			var b = pages.GetValue(view, v => new Browser(v));
			if (!Equals(b.source, view.Source))
				b.Load();
			return b;
		}

		void Load()
		{
			source = view.Source;
			values.Clear();
			switch (view.Source)
			{
				case UrlWebViewSource u: Go(HttpMethod.Get, u.Url, null); break;
				case HtmlWebViewSource h: html = h.Html ?? ""; url = h.BaseUrl; break;
			}
		}

		void Go(HttpMethod method, string target, Dictionary<string, string> form)
		{
			for (int i = 0; i < 10 && target != null; i++)
			{
				var args = new WebNavigatingEventArgs(WebNavigationEvent.NewPage, view.Source, target);
				((IWebViewController)view).SendNavigating(args);
				if (args.Cancel)
					return;
				url = target;
				// Only loopback addresses are fetched; any other address leaves a one-line
				// placeholder page instead of the remote page a platform web view would load.
				if (!Uri.TryCreate(target, UriKind.Absolute, out var uri) || !uri.IsLoopback)
				{
					html = $"<p>[web] {target}</p>";
					break;
				}
				var request = new HttpRequestMessage(method, uri);
				if (form != null)
					request.Content = new FormUrlEncodedContent(form);
				HttpResponseMessage response;
				try { response = http.SendAsync(request).GetAwaiter().GetResult(); }
				catch (HttpRequestException e) { html = $"<p>[web] {target}: {e.Message}</p>"; break; }
				html = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
				target = response.Headers.Location == null ? null : new Uri(uri, response.Headers.Location).ToString();
				method = HttpMethod.Get;
				form = null;
			}
			((IWebViewController)view).SendNavigated(new WebNavigatedEventArgs(WebNavigationEvent.NewPage, view.Source, url, WebNavigationResult.Success));
		}

		static string Attr(string tag, string name) => Regex.Match(tag, name + "=\"([^\"]*)\"").Groups[1].Value is var v && v.Length > 0 ? WebUtility.HtmlDecode(v) : null;

		static string Text(string fragment) => WebUtility.HtmlDecode(Regex.Replace(fragment, "<[^>]+>", " ")).Trim();

		// Walks the page in order: text runs, fields, buttons and links.
		public void Show(Action<string> line, Action<string, Action<string>> field, Action<string, Action> tap)
		{
			// Script, style and head blocks are dropped without being run, whereas a platform web
			// view runs the page's scripts.
			var body = Regex.Replace(html, "(?is)<(script|style|head)[^>]*>.*?</\\1>", "");
			foreach (Match m in Regex.Matches(body, "(?is)<input[^>]*>|<button[^>]*>.*?</button>|<a [^>]*>.*?</a>|<textarea[^>]*>.*?</textarea>|[^<]+|<[^>]+>"))
			{
				var tag = m.Value;
				if (tag.StartsWith("<input", StringComparison.OrdinalIgnoreCase) || tag.StartsWith("<textarea", StringComparison.OrdinalIgnoreCase))
				{
					var name = Attr(tag, "name");
					if (name == null || Attr(tag, "type") == "hidden")
						continue;
					var label = Attr(tag, "placeholder") ?? name;
					field(label, t => values[name] = t);
				}
				else if (tag.StartsWith("<button", StringComparison.OrdinalIgnoreCase))
				{
					var formTag = body.Substring(0, m.Index).Split("<form").Last();
					tap(Text(tag), () => Submit(formTag, body.Substring(m.Index - formTag.Length)));
				}
				else if (tag.StartsWith("<a ", StringComparison.OrdinalIgnoreCase))
				{
					var href = Attr(tag, "href");
					tap(Text(tag), () => Go(HttpMethod.Get, new Uri(new Uri(url), href).ToString(), null));
				}
				else if (!tag.StartsWith("<") && Text(tag).Length > 0)
					line(Text(tag));
			}
		}

		void Submit(string formTag, string formBody)
		{
			var form = Regex.Matches(formBody.Split("</form>")[0], "(?is)<input[^>]*>|<textarea[^>]*>")
				.Select(x => x.Value).Where(x => Attr(x, "name") != null)
				.ToDictionary(x => Attr(x, "name"), x => values.TryGetValue(Attr(x, "name"), out var v) ? v : Attr(x, "value") ?? "");
			var action = Attr("<form" + formTag, "action") ?? url;
			var method = (Attr("<form" + formTag, "method") ?? "get").ToLowerInvariant() == "post" ? HttpMethod.Post : HttpMethod.Get;
			Go(method, new Uri(new Uri(url), action).ToString(), form);
		}
	}
}
