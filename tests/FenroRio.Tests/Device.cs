using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Runtime.Loader;
using System.Text;
using FenroRio.Server;
using Xunit;

namespace FenroRio.Tests
{
	// The backend stand-in, started once in this process on a free loopback port.
	public static class Backend
	{
		static readonly Lazy<string> uri = new Lazy<string>(() =>
		{
			var app = ServerHost.Build(new[] { "--urls", "http://127.0.0.1:0", "--Logging:LogLevel:Microsoft.AspNetCore=Warning" });
			app.StartAsync().GetAwaiter().GetResult();
			var u = app.Urls.First().TrimEnd('/');
			Environment.SetEnvironmentVariable("FENRORIO_SERVICE_URI", u + "/fenrorio/");
			Environment.SetEnvironmentVariable("FENRORIO_PUSH_URI", u + "/hub/{token}/messages");
			return u;
		});

		public static string Uri => uri.Value;

		// Calls the backend as the app does (with the seeded application's credentials).
		public static string Send(HttpMethod method, string path, string json = null)
		{
			using var client = new HttpClient();
			var request = new HttpRequestMessage(method, $"{Uri}/fenrorio/{path}");
			request.Headers.Add("AppId", "APP_ID_PLACEHOLDER");
			request.Headers.Add("AppSecret", "APP_SECRET_PLACEHOLDER");
			if (json != null)
				request.Content = new StringContent(json, Encoding.UTF8, "application/json");
			var response = client.SendAsync(request).GetAwaiter().GetResult();
			return response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
		}
	}

	// One phone: the whole program loaded in an assembly load context of its own (so its static state is its own),
	// started as the launcher starts it, with a fresh device storage unless one is given.
	public sealed class Device
	{
		readonly Func<string, string> run;
		public string DeviceDir { get; }
		public string Screen { get; private set; }

		public Device(string variant = null, string deviceDir = null)
		{
			_ = Backend.Uri;
			DeviceDir = deviceDir ?? Directory.CreateTempSubdirectory("fenrorio-device").FullName;
			var context = new Isolated(AppContext.BaseDirectory);
			var launcher = context.LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, "Launcher.dll"));
			var open = launcher.GetType("FenroRio.Launcher.Session").GetMethod("Open");
			run = (Func<string, string>)open.Invoke(null, new object[] { DeviceDir, variant });
			Screen = run("");
		}

		// Runs one launcher command and returns what it printed; a command that finds nothing to act on fails the test.
		public string Do(string command)
		{
			Screen = run(command);
			Assert.DoesNotContain("? nothing to", Screen);
			return Screen;
		}

		// Waits until the screen shows the text, and fails the test when it never does.
		public string WaitFor(string text)
		{
			Screen = run("waitfor " + text);
			Assert.Contains(text, Screen);
			return Screen;
		}

		// First launch: the introduction, then the dashboard.
		public Device PastIntroduction()
		{
			WaitFor("Próximo");
			for (int i = 0; i < 4; i++)
				Do("tap Próximo");
			Do("tap Permitir e Começar");
			WaitFor("DashboardPage");
			return this;
		}

		// From a page that asks for the login: creates an account on the identity stand-in's web pages.
		public Device CreateAccount(string name, string email)
		{
			WaitFor("Criar uma conta");
			Do("tap Criar uma conta");
			WaitFor("Sobrenome");
			Do($"type Nome {name}");
			Do("type Sobrenome Teste");
			Do($"type E-mail {email}");
			Do("type Senha segredo1");
			Do("tap Criar conta");
			return this;
		}

		// First launch, then signed in with a new account through the bottom menu's "Conta" (it asks for the login).
		public Device SignedIn(string name, string email)
		{
			PastIntroduction();
			Do("tap Conta");
			Do("tap Ok");
			CreateAccount(name, email).WaitFor(email);
			return this;
		}

		// From the dashboard's search icon to the page of the item found (its detail unless told).
		public void OpenBySearch(string title, string page = "DataItemDetailPage")
		{
			Do("tap #2");
			WaitFor("SearchDataItemPage");
			Do("type Buscar " + title);
			WaitFor("- <" + title);
			Do("tap " + title);
			WaitFor(page);
		}

		sealed class Isolated : AssemblyLoadContext
		{
			readonly string dir;
			public Isolated(string dir) : base(isCollectible: false) => this.dir = dir;

			protected override Assembly Load(AssemblyName name)
			{
				var path = Path.Combine(dir, name.Name + ".dll");
				if (!File.Exists(path) || name.Name.StartsWith("System.") || name.Name.StartsWith("Microsoft.") || name.Name.StartsWith("xunit"))
					return null;
				return LoadFromAssemblyPath(path);
			}
		}
	}
}
