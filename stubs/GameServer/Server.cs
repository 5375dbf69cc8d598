// Stand-in for the game's server and its asset server: an HTTP server on 127.0.0.1 that answers the
// actions Common/JsonResponse.cs posts to <base>app/<action>, from the master data and a small
// in-memory state of each player seeded from data/ (see Game.cs).
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace GameServer
{
	public sealed class Server : IDisposable
	{
		readonly WebApplication app;

		/// <summary>The bound base URL, ending in "/" (a port of 0 is replaced by the one picked).</summary>
		public string Url { get; }

		/// <summary>Starts listening on url (e.g. http://127.0.0.1:0) with the data files of dataDir (default: data/ beside the program).</summary>
		public static Server Start(string url, string dataDir = null)
		{
			return new Server(url, dataDir ?? Path.Combine(AppContext.BaseDirectory, "data"));
		}

		Server(string url, string dataDir)
		{
			var game = new Game(dataDir);
			var builder = WebApplication.CreateSlimBuilder();
			builder.Logging.ClearProviders();
			builder.WebHost.UseUrls(url);
			app = builder.Build();
			app.Map("/app/{**action}", async (HttpContext ctx, string action) =>
			{
				var form = new Dictionary<string, string>();
				if (ctx.Request.HasFormContentType)
					foreach (var field in await ctx.Request.ReadFormAsync())
						form[field.Key] = field.Value.ToString();
				return Results.Text(game.Answer(action, form, ctx.Connection.LocalPort), "application/json; charset=utf-8");
			});

			// The asset bundles: the manifest and each bundle, from bundles/ at the project root.
			Bundles.Map(app);

			app.StartAsync().GetAwaiter().GetResult();
			Url = app.Urls.First().TrimEnd('/') + "/";
		}

		/// <summary>Blocks until the process is asked to stop (Ctrl+C, SIGTERM).</summary>
		public void WaitForShutdown()
		{
			app.WaitForShutdown();
		}

		public void Dispose()
		{
			app.StopAsync().GetAwaiter().GetResult();
			app.DisposeAsync().AsTask().GetAwaiter().GetResult();
		}
	}
}
