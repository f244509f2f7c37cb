// Stand-in for the FenroRio backend, its identity server and the third-party servers it reaches (start: dotnet run --project stubs/Server -- --urls http://127.0.0.1:3000 [--seed file]).
FenroRio.Server.ServerHost.Build(args).Run();

namespace FenroRio.Server
{
	public static class ServerHost
	{
		public static WebApplication Build(string[] args)
		{
			var i = Array.IndexOf(args, "--seed");
			var seed = i >= 0 && i + 1 < args.Length ? args[i + 1] : Path.Combine(AppContext.BaseDirectory, "seed.json");
			var builder = WebApplication.CreateBuilder(i < 0 ? args : args.Where((_, k) => k != i && k != i + 1).ToArray());
			builder.Services.AddSingleton(new Store(seed));
			var app = builder.Build();
			Api.Map(app);
			Identity.Map(app);
			ThirdParty.Map(app);
			return app;
		}
	}
}
