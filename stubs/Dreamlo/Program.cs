// Stands in for the dreamlo leaderboard web service (dreamlo.com): a small server that serves the
// two calls the game makes. /lb/{privateKey}/add-pipe/{name}/{score}/{seconds}/{text} stores a score
// on the board of that key (one entry a name: a new score replaces the old one; names and texts are
// kept as sent, scores are whole numbers); /lb/{publicKey}/pipe/{start}/{count} lists the board of
// that key in pipe form, one entry a line, name|score|seconds|text|date|index, highest score first.
// The game reaches it as its HTTP proxy (HTTP_PROXY=http://127.0.0.1:PORT): requests are routed on
// their path. Scores are kept in memory for the run.
// Start: dotnet run --project stubs/Dreamlo -- --urls http://127.0.0.1:PORT --board PRIVATE=PUBLIC ...
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;

namespace Dreamlo
{
	public static class Program
	{
		public static void Main(string[] args)
		{
			Build(args).Run();
		}

		/// <summary>
		/// The server, not started: each --board PRIVATE=PUBLIC is a board and its two keys; the
		/// other arguments are ASP.NET's own (--urls).
		/// </summary>
		public static WebApplication Build(string[] args)
		{
			var byPrivateKey = new Dictionary<string, Board>();
			var byPublicKey = new Dictionary<string, Board>();
			var rest = new List<string>();
			for (int i = 0; i < args.Length; i++)
			{
				if (args[i] == "--board" && i + 1 < args.Length)
				{
					var keys = args[++i].Split('=');
					byPrivateKey[keys[0]] = byPublicKey[keys[1]] = new Board();
				}
				else
				{
					rest.Add(args[i]);
				}
			}

			var builder = WebApplication.CreateBuilder(rest.ToArray());
			builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);
			var app = builder.Build();
			app.MapGet("/lb/{key}/add-pipe/{name}/{score}/{seconds?}/{text?}", (string key, string name, long score, int? seconds, string text) =>
				byPrivateKey.TryGetValue(key, out var board) ? Results.Text(board.Add(name, score, seconds ?? 0, text ?? "")) : UnknownKey());
			app.MapGet("/lb/{key}/pipe/{start:int?}/{count:int?}", (string key, int? start, int? count) =>
				byPublicKey.TryGetValue(key, out var board) ? Results.Text(board.Pipe(start ?? 0, count ?? int.MaxValue)) : UnknownKey());
			return app;
		}

		private static IResult UnknownKey()
		{
			return Results.Text("ERROR: no leaderboard has this key\n", statusCode: StatusCodes.Status404NotFound);
		}
	}

	class Board
	{
		private readonly List<(string Name, long Score, int Seconds, string Text, DateTime Date)> m_Entries = new();

		public string Add(string name, long score, int seconds, string text)
		{
			lock (m_Entries)
			{
				m_Entries.RemoveAll(e => e.Name == name);
				m_Entries.Add((name, score, seconds, text, DateTime.Now));
			}
			return "OK";
		}

		// Equal scores stay in the order they were stored.
		public string Pipe(int start, int count)
		{
			lock (m_Entries)
			{
				return string.Concat(m_Entries.OrderByDescending(e => e.Score).Skip(start).Take(count).Select((e, i) =>
					FormattableString.Invariant($"{e.Name}|{e.Score}|{e.Seconds}|{e.Text}|{e.Date:M/d/yyyy h:mm:ss tt}|{start + i}\n")));
			}
		}
	}
}
