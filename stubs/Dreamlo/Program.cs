// Stands in for the dreamlo leaderboard web service (dreamlo.com): a small server on 127.0.0.1
// that serves the calls the game makes, /lb/{privateKey}/add-pipe/{name}/{score}/{seconds}/{text}
// and /lb/{publicKey}/pipe/{start}/{count}. The game reaches it as its HTTP proxy
// (HTTP_PROXY=http://127.0.0.1:PORT); requests are routed on their path only.
//
// Start:  dotnet run --project stubs/Dreamlo -- [--urls http://127.0.0.1:5089 | --port 5089]
//                    --board PRIVATE=PUBLIC [--board PRIVATE=PUBLIC ...]
// The boards may also be given as DREAMLO_BOARDS="priv1=pub1;priv2=pub2", the port as PORT.
// Scores are kept in memory for the run.
using System;
using System.Collections.Generic;
using System.Globalization;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;

namespace Dreamlo
{
	public static class Program
	{
		private const int DefaultPort = 5089;

		public static int Main(string[] args)
		{
			var store = new LeaderboardStore();
			var rest = new List<string>();

			for (int i = 0; i < args.Length; i++)
			{
				string pair = null;
				if (args[i] == "--board" && i + 1 < args.Length)
				{
					pair = args[++i];
				}
				else if (args[i].StartsWith("--board=", StringComparison.Ordinal))
				{
					pair = args[i].Substring("--board=".Length);
				}
				else
				{
					rest.Add(args[i]);
					continue;
				}
				if (!AddBoard(store, pair))
				{
					return 2;
				}
			}

			var fromEnvironment = Environment.GetEnvironmentVariable("DREAMLO_BOARDS");
			if (!string.IsNullOrEmpty(fromEnvironment))
			{
				foreach (var pair in fromEnvironment.Split(';', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
				{
					if (!AddBoard(store, pair))
					{
						return 2;
					}
				}
			}

			if (store.Count == 0)
			{
				Console.Error.WriteLine("dreamlo stand-in: no boards given; use --board PRIVATE=PUBLIC (repeatable) or DREAMLO_BOARDS=\"priv1=pub1;priv2=pub2\".");
				return 2;
			}

			var builder = WebApplication.CreateBuilder(rest.ToArray());
			builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);

			// --urls / ASPNETCORE_URLS win; otherwise 127.0.0.1 on --port, PORT, or the default.
			if (string.IsNullOrEmpty(builder.Configuration["urls"]))
			{
				var portText = builder.Configuration["port"] ?? Environment.GetEnvironmentVariable("PORT");
				int port;
				if (string.IsNullOrEmpty(portText))
				{
					port = DefaultPort;
				}
				else if (!int.TryParse(portText, NumberStyles.None, CultureInfo.InvariantCulture, out port))
				{
					Console.Error.WriteLine("dreamlo stand-in: the port is not a number: " + portText);
					return 2;
				}
				builder.WebHost.UseUrls("http://127.0.0.1:" + port.ToString(CultureInfo.InvariantCulture));
			}

			var app = builder.Build();

			app.MapGet("/lb/{key}/add-pipe/{name}/{score}/{seconds?}/{text?}", (string key, string name, string score, string seconds, string text) =>
			{
				int scoreValue;
				if (!int.TryParse(score, NumberStyles.Integer, CultureInfo.InvariantCulture, out scoreValue))
				{
					return Results.Text("ERROR: the score is not a whole number\n", "text/plain", null, StatusCodes.Status400BadRequest);
				}
				int secondsValue = 0;
				if (!string.IsNullOrEmpty(seconds) && !int.TryParse(seconds, NumberStyles.Integer, CultureInfo.InvariantCulture, out secondsValue))
				{
					return Results.Text("ERROR: the seconds are not a whole number\n", "text/plain", null, StatusCodes.Status400BadRequest);
				}
				if (!store.Add(key, name, scoreValue, secondsValue, text ?? string.Empty))
				{
					return UnknownBoard();
				}
				return Results.Text("OK", "text/plain");
			});

			// dreamlo's call to empty a board; the game never makes it, tests use it to start clean.
			app.MapGet("/lb/{key}/clear", (string key) =>
			{
				if (!store.Clear(key))
				{
					return UnknownBoard();
				}
				return Results.Text("OK", "text/plain");
			});

			app.MapGet("/lb/{key}/pipe/{start:int?}/{count:int?}", (string key, int? start, int? count) =>
			{
				var text = store.Pipe(key, start ?? 0, count ?? int.MaxValue);
				if (text == null)
				{
					return UnknownBoard();
				}
				return Results.Text(text, "text/plain");
			});

			app.Run();
			return 0;
		}

		private static IResult UnknownBoard()
		{
			return Results.Text("ERROR: no leaderboard has this key\n", "text/plain", null, StatusCodes.Status404NotFound);
		}

		private static bool AddBoard(LeaderboardStore store, string pair)
		{
			var parts = pair.Split('=');
			if (parts.Length != 2 || parts[0].Trim().Length == 0 || parts[1].Trim().Length == 0)
			{
				Console.Error.WriteLine("dreamlo stand-in: a board is PRIVATE=PUBLIC, not: " + pair);
				return false;
			}
			store.AddBoard(parts[0].Trim(), parts[1].Trim());
			return true;
		}
	}
}
