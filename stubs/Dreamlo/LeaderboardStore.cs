// Stands in for the dreamlo leaderboard web service (dreamlo.com): the boards it keeps.
// Each board is reached by a private key (writes) and a public key (reads); it holds one entry
// per player name, and lists its entries highest score first.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace Dreamlo
{
	public class LeaderboardEntry
	{
		public string Name;
		public int Score;
		public int Seconds;
		public string Text;
		public DateTime Date;
		public long Order;
	}

	public class Leaderboard
	{
		private readonly Dictionary<string, LeaderboardEntry> m_Entries = new Dictionary<string, LeaderboardEntry>(StringComparer.Ordinal);
		private long m_NextOrder;

		// A name's new score replaces its old one (one entry per name).
		public void Add(string name, int score, int seconds, string text)
		{
			m_Entries[name] = new LeaderboardEntry
			{
				Name = name,
				Score = score,
				Seconds = seconds,
				Text = text,
				Date = DateTime.Now,
				Order = m_NextOrder++
			};
		}

		public void Clear()
		{
			m_Entries.Clear();
		}

		// Highest score first; equal scores in the order they were stored.
		public List<LeaderboardEntry> Sorted()
		{
			return m_Entries.Values.OrderByDescending(e => e.Score).ThenBy(e => e.Order).ToList();
		}

		// dreamlo's pipe form: one entry a line, name|score|seconds|text|date|index.
		public string ToPipe(int start, int count)
		{
			var sorted = Sorted();
			var builder = new StringBuilder();
			for (int i = Math.Max(start, 0); i < sorted.Count && i - start < count; i++)
			{
				var e = sorted[i];
				builder.Append(e.Name).Append('|')
					.Append(e.Score.ToString(CultureInfo.InvariantCulture)).Append('|')
					.Append(e.Seconds.ToString(CultureInfo.InvariantCulture)).Append('|')
					.Append(e.Text).Append('|')
					.Append(e.Date.ToString("M/d/yyyy h:mm:ss tt", CultureInfo.InvariantCulture)).Append('|')
					.Append(i.ToString(CultureInfo.InvariantCulture)).Append('\n');
			}
			return builder.ToString();
		}
	}

	public class LeaderboardStore
	{
		private readonly object m_Lock = new object();
		private readonly Dictionary<string, Leaderboard> m_ByPrivateKey = new Dictionary<string, Leaderboard>(StringComparer.Ordinal);
		private readonly Dictionary<string, Leaderboard> m_ByPublicKey = new Dictionary<string, Leaderboard>(StringComparer.Ordinal);

		public int Count
		{
			get { return m_ByPrivateKey.Count; }
		}

		public void AddBoard(string privateKey, string publicKey)
		{
			var board = new Leaderboard();
			m_ByPrivateKey[privateKey] = board;
			m_ByPublicKey[publicKey] = board;
		}

		public bool Add(string privateKey, string name, int score, int seconds, string text)
		{
			lock (m_Lock)
			{
				Leaderboard board;
				if (!m_ByPrivateKey.TryGetValue(privateKey, out board))
				{
					return false;
				}
				board.Add(name, score, seconds, text);
				return true;
			}
		}

		public bool Clear(string privateKey)
		{
			lock (m_Lock)
			{
				Leaderboard board;
				if (!m_ByPrivateKey.TryGetValue(privateKey, out board))
				{
					return false;
				}
				board.Clear();
				return true;
			}
		}

		// Null when no board has this public key.
		public string Pipe(string publicKey, int start, int count)
		{
			lock (m_Lock)
			{
				Leaderboard board;
				if (!m_ByPublicKey.TryGetValue(publicKey, out board))
				{
					return null;
				}
				return board.ToPipe(start, count);
			}
		}
	}
}
