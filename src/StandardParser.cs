/*
 * Finds out which site wrote a log by looking for marker text, and rebuilds the text reports from
 * the records that a site parser has already written to TableFile.txt. parse_file groups the
 * records into hands, each starting at a GAME record. It then fills the static report strings in
 * one pass over the hands. A separate pass over all hands builds the player list. Every report is
 * static and shared, so parse_file must run after the site parser and replaces whatever an earlier
 * call left.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Windows.Forms;

namespace PokerMate3
{
	/// <summary>
	/// Tells which site wrote a log, and reads back the records that the site's parser wrote to
	/// TableFile.txt: a line each, tab-separated, the line number first.
	/// </summary>
	public class StandardParser
	{
		// "ps" PokerStars, "tp" Titan Poker, "ap" Absolute Poker, "pp" Party Poker
		public static string whichBuild = "";

		/// <summary>
		/// Filled from the last OWNER record in the file, wherever it appears;
		/// Validation.validate_license compares it with the licence.
		/// </summary>
		public static string LicenseOwner = "";
		public static string GameHistory = "";
		/// <summary>
		/// One line per SHOW record; GameHistory gets one line per hand; CurrentPlayerList gets one
		/// line per player seated in the last hand.
		/// </summary>
		public static string CardsPlayed = "";
		public static string LastHandSummary = "";
		public static string CurrentPlayerList = "";

		public static void detect_build(OpenFileDialog openFileDialog1, string logFilePath)
		{
			string text = File.ReadAllText(openFileDialog1.FileName);
			// The first marker found decides the result. A log matching none of the three markers,
			// including an empty one, is taken as "pp".
			if (text.IndexOf("PokerStars Game") >= 0)
				whichBuild = "ps";
			else if (text.IndexOf("gamecode=") >= 0)
				whichBuild = "tp";
			else if (text.IndexOf("Stage #") >= 0)
				whichBuild = "ap";
			else
				whichBuild = "pp";
		}

		/// <summary>
		/// Rebuilds every report from the whole file.
		/// </summary>
		public static void parse_file()
		{
			// The reports are built with +=, so without this reset a second parse, as on a
			// refresh, would append every hand again.
			LicenseOwner = "";
			GameHistory = "";
			CardsPlayed = "";
			LastHandSummary = "";
			CurrentPlayerList = "";

			// each hand's records, its GAME record first
			List<List<string[]>> hands = new List<List<string[]>>();
			foreach (string line in File.ReadAllLines("TableFile.txt"))
			{
				string[] rec = line.Split('\t');
				// Blank or short lines are skipped, and so is an "ACTION" record with no name.
				// Fields are: line number, kind, then kind-specific values.
				if (rec.Length < 3)
					continue;
				if (rec[1].Equals("OWNER"))
					LicenseOwner = rec[2];
				else if (rec[1].Equals("GAME"))
					hands.Add(new List<string[]>());
				// Records before the first GAME belong to no hand; an OWNER there still sets
				// LicenseOwner above.
				if (hands.Count > 0)
					hands[hands.Count - 1].Add(rec);
			}

			List<string[]> lastHand = null;
			foreach (List<string[]> hand in hands)
			{
				// The GAME record is always the first in its list, so field 2 is the game number.
				string game = hand[0][2];
				List<string> winners = new List<string>();
				foreach (string[] rec in hand)
				{
					if (won(rec))
					{
						winners.Add(rec[2] + " wins " + rec[3]);
						// Hands without a non-zero win, such as an unfinished last hand, never
						// become the summarised hand.
						lastHand = hand;
					}
					else if (rec[1].Equals("SHOW"))
						CardsPlayed += "Game " + game + ": " + rec[2] + " shows " + rec[3] + "\n";
				}
				// Several winners are joined, e.g. "Game 7: A wins $1, B wins $2"; a hand with
				// none gets just "Game 7".
				GameHistory += "Game " + game + (winners.Count > 0 ? ": " + String.Join(", ", winners.ToArray()) : "") + "\n";
			}

			if (lastHand != null)
			{
				foreach (string[] rec in lastHand)
					LastHandSummary += describe(rec);
			}
			if (hands.Count > 0)
				CurrentPlayerList = player_list(hands);
		}

		private static bool won(string[] rec)
		{
			// Zero wins, e.g. "0.00", count as no win. The && keeps chips from reading the fourth
			// field of records that aren't WINS.
			return rec[1].Equals("WINS") && chips(rec[3]) != 0;
		}

		private static decimal chips(string amount)
		{
			// "$1,001.20" becomes 1001.20, and the invariant culture reads '.' as the decimal
			// point on any machine; other text makes Decimal.Parse throw.
			return Decimal.Parse(amount.Replace("$", "").Replace(",", ""), CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// One record of the last hand in plain words.
		/// </summary>
		private static string describe(string[] rec)
		{
			switch (rec[1])
			{
				case "GAME": return "Game " + rec[2] + "\n";
				case "SEAT": return "Seat " + rec[2] + ": " + rec[3] + " (" + rec[4] + " in chips)\n";
				// Preflop has no cards, giving "*** PREFLOP ***", while the flop gives "*** FLOP
				// *** Jc,7s,2d".
				case "STAGE": return "*** " + rec[2].ToUpper() + " ***" + (rec.Length > 3 ? " " + rec[3] : "") + "\n";
				case "ACTION": return rec[2] + " " + rec[3] + "\n";
				case "ALLIN": return rec[2] + " is all-in\n";
				case "SHOW": return rec[2] + " shows " + rec[3] + "\n";
				case "MUCK": return rec[2] + " mucks\n";
				case "NOSHOW": return rec[2] + " doesn't show\n";
				case "WINS": return won(rec) ? rec[2] + " wins " + rec[3] + "\n" : "";
			}
			// OWNER and unknown kinds are left out of the summary.
			return "";
		}

		/// <summary>
		/// A line for each player seated in the last hand: name, flop%, pf_rz and net.
		/// </summary>
		private static string player_list(List<List<string[]>> hands)
		{
			Dictionary<string, int> seated = new Dictionary<string, int>();
			Dictionary<string, int> flops = new Dictionary<string, int>();
			Dictionary<string, int> raises = new Dictionary<string, int>();
			Dictionary<string, decimal> firstChips = new Dictionary<string, decimal>();
			Dictionary<string, decimal> lastChips = new Dictionary<string, decimal>();
			// Counts span every hand, but after the loop only the last hand's seats are listed.
			List<string> current = new List<string>();

			foreach (List<string[]> hand in hands)
			{
				current = new List<string>();
				List<string> folded = new List<string>();
				List<string> raised = new List<string>();
				bool flop = false;
				foreach (string[] rec in hand)
				{
					if (rec[1].Equals("SEAT"))
					{
						current.Add(rec[3]);
						// The net is the last seen stack minus the first: Alice 1,001.10 - 1,000 =
						// 1.10.
						if (!firstChips.ContainsKey(rec[3]))
							firstChips[rec[3]] = chips(rec[4]);
						lastChips[rec[3]] = chips(rec[4]);
					}
					else if (rec[1].Equals("STAGE") && rec[2].Equals("flop"))
						flop = true;
					else if (rec[1].Equals("ACTION") && !flop && rec[3].Equals("folds"))
						folded.Add(rec[2]);
					else if (rec[1].Equals("ACTION") && !flop && rec[3].Equals("raises"))
						raised.Add(rec[2]);
				}
				foreach (string player in current)
				{
					// Counting with a false hit still creates the key, so the lookups below never
					// miss.
					count(seated, player, true);
					count(flops, player, flop && !folded.Contains(player));
					count(raises, player, raised.Contains(player));
				}
			}

			string list = "";
			foreach (string player in current)
			{
				// Integer division truncates: one flop in three hands gives 1*100/3 = 33. Each
				// listed player sat in at least the last hand, so the divisor is at least 1.
				list += player + "\t" + flops[player] * 100 / seated[player] + "\t" + raises[player] * 100 / seated[player]
					+ "\t" + (lastChips[player] - firstChips[player]).ToString("0.00", CultureInfo.InvariantCulture) + "\n";
			}
			return list;
		}

		private static void count(Dictionary<string, int> counts, string player, bool hit)
		{
			if (!counts.ContainsKey(player))
				counts[player] = 0;
			if (hit)
				counts[player]++;
		}
	}
}
