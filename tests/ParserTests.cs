/*
 * Runs the site parsers on small logs made by Log, then checks the exact TableFile.txt text and
 * the reports that StandardParser builds from it. Each test runs in its own new working directory,
 * because the parsers and reports share files there and static fields.
 */
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace PokerMate3.Tests
{
	public class ParserTests : TestDirectory
	{
		/// <summary>
		/// Three hands, the last with seats only. The "$1,000" stack checks that chips drops the
		/// comma.
		/// </summary>
		const string StarsLog =
			"PokerStars Game #100: Hold'em No Limit ($0.05/$0.10)\n" +
			"Seat 1: Alice ($1,000 in chips)\n" +
			"Seat 2: Bob ($8.50 in chips)\n" +
			"*** HOLE CARDS ***\n" +
			"Dealt to Alice [Ah Kd]\n" +
			"Alice: raises $0.20 to $0.30\n" +
			"Bob: calls $0.20\n" +
			"*** FLOP *** [Ks 7c 2d]\n" +
			"Bob: bets $1 and is all-in\n" +
			"Alice: calls $1\n" +
			"*** SHOW DOWN ***\n" +
			"Bob: shows [Kc Qc] (a pair of Kings)\n" +
			"Alice collected $2.50 from pot\n" +
			"PokerStars Game #101: Hold'em No Limit ($0.05/$0.10)\n" +
			"Seat 1: Alice ($1,001.20 in chips)\n" +
			"Seat 2: Bob ($7.20 in chips)\n" +
			"*** HOLE CARDS ***\n" +
			"Dealt to Alice [7s 2c]\n" +
			"Alice: folds\n" +
			"Bob collected $0.15 from pot\n" +
			"PokerStars Game #102: Hold'em No Limit ($0.05/$0.10)\n" +
			"Seat 1: Alice ($1,001.10 in chips)\n" +
			"Seat 2: Bob ($7.30 in chips)\n";

		[Fact]
		public void StarsLog_FillsEveryReport()
		{
			ParseStars.parse_logfile(Log(StarsLog));
			StandardParser.parse_file();

			Assert.Contains("\n9\tALLIN\tBob\n", File.ReadAllText("TableFile.txt"));

			Assert.Equal("Alice", StandardParser.LicenseOwner);
			Assert.Equal("Game 100: Alice wins $2.50\nGame 101: Bob wins $0.15\nGame 102\n", StandardParser.GameHistory);
			// Space-separated cards come out joined with commas.
			Assert.Equal("Game 100: Bob shows Kc,Qc\n", StandardParser.CardsPlayed);
			// the unfinished hand 102 has no win, so the last hand is 101
			Assert.Equal("Game 101\nSeat 1: Alice ($1,001.20 in chips)\nSeat 2: Bob ($7.20 in chips)\n*** PREFLOP ***\n" +
				"Alice folds\nBob wins $0.15\n", StandardParser.LastHandSummary);
			// three hands seated: one flop seen by both, one preflop raise by Alice
			Assert.Equal("Alice\t33\t33\t1.10\nBob\t33\t0\t-1.20\n", StandardParser.CurrentPlayerList);
		}

		[Fact]
		public void Refresh_CopiesAndReadsTheGrownLog()
		{
			// Only hand 100 is written at first.
			OpenFileDialog dialog = Log(StarsLog.Substring(0, StarsLog.IndexOf("PokerStars Game #101")));
			ParseStars.parse_logfile(dialog);
			StandardParser.parse_file();
			Assert.Equal("Game 100: Alice wins $2.50\n", StandardParser.GameHistory);

			// what copy_logfile does on each refresh
			File.WriteAllText("table.txt", StarsLog);
			// The same dialog's file is overwritten with the longer log and parsed again.
			File.Copy("table.txt", dialog.FileName, true);
			ParseStars.parse_logfile(dialog);
			StandardParser.parse_file();
			// Splitting three newline-ended lines gives four parts, so three means no hand was
			// appended twice.
			Assert.Equal(3, StandardParser.GameHistory.Split('\n').Length - 1);
		}

		[Fact]
		public void ParseFile_RebuildsReportsAndSkipsZeroWins()
		{
			// The trailing blank line has fewer than three fields and is skipped. The WINS amount
			// 0.00 is not a win, so the hand has no winner and no summarised last hand.
			File.WriteAllText("TableFile.txt", "1\tGAME\t7\n2\tSEAT\t1\tAlice\t$5\n3\tWINS\tAlice\t0.00\t \n\n");
			StandardParser.parse_file();
			Assert.Equal("Game 7\n", StandardParser.GameHistory);
			Assert.Equal("", StandardParser.LastHandSummary);
			Assert.Equal("", StandardParser.CardsPlayed);

			// An empty file leaves no hands, and the reset clears the previous call's reports.
			File.WriteAllText("TableFile.txt", "");
			StandardParser.parse_file();
			Assert.Equal("", StandardParser.GameHistory);
			Assert.Equal("", StandardParser.CurrentPlayerList);
		}

		/// <summary>
		/// The last row matches none of the first three markers, so it gets the default.
		/// </summary>
		[Theory]
		[InlineData("PokerStars Game #1: Hold'em\n", "ps")]
		[InlineData("<session>\n <game gamecode=\"2\">\n", "tp")]
		[InlineData("Stage #3: Holdem  No Limit $0.10\n", "ap")]
		[InlineData("#Game No : 4\n", "pp")]
		public void DetectBuild_TellsTheSiteFromTheLog(string log, string build)
		{
			StandardParser.detect_build(Log(log), "table.txt");
			Assert.Equal(build, StandardParser.whichBuild);
		}

		[Fact]
		public void AbsoluteLog_GivesRecords()
		{
			ParseAbsolute.parse_logfile(Log(
				"Stage #736700123: Holdem  No Limit $0.10 - 2006-08-17 06:52:10 (ET)\n" +
				"Seat 3 - Player3 ($8.45 in chips)\n" +
				"Player4 - Posts small blind $0.05\n" +
				"*** POCKET CARDS ***\n" +
				"Dealt to Player1 [10h Kd] \n" +
				"Player1 - Raises $0.30 to $0.30\n" +
				"Player3 - All-In $8.45\n" +
				"*** FLOP *** [Jc 7s 2d]\n" +
				"*** TURN *** [Jc 7s 2d] [Qh]\n" +
				"*** SHOW DOWN ***\n" +
				"Player5 - Shows [Qd 9d] (One pair, queens) \n" +
				"Player1 - Mucks\n" +
				"Player2 - Does not show\n" +
				"Player5 Collects $3.40 from main pot\n" +
				"*** SUMMARY ***\n" +
				"Seat 3: Player3 (dealer) Folded on the POCKET CARDS\n"));
			Assert.Equal("1\tGAME\t736700123\n2\tSEAT\t3\tPlayer3\t$8.45\n4\tSTAGE\tpreflop\n5\tOWNER\tPlayer1\n" +
				"6\tACTION\tPlayer1\traises\n7\tALLIN\tPlayer3\n8\tSTAGE\tflop\tJc,7s,2d\n9\tSTAGE\tturn\tQh\n" +
				"11\tSHOW\tPlayer5\tQd,9d\n12\tMUCK\tPlayer1\n13\tNOSHOW\tPlayer2\n14\tWINS\tPlayer5\t$3.40\n",
				File.ReadAllText("TableFile.txt"));
		}

		[Fact]
		public void PartyLog_GivesRecords()
		{
			ParseParty.parse_logfile(Log(
				"#Game No : 4000000001 \n" +
				"***** Hand History for Game 4000000001 *****\n" +
				"Seat 2 is the button\n" +
				"Total number of players : 4 \n" +
				"Seat 1: Player1 ( $24.10 )\n" +
				"Player3 posts small blind [$0.10].\n" +
				"** Dealing down cards **\n" +
				"Dealt to Player1 [  Ah Qs ]\n" +
				"Player2 folds.\n" +
				"** Dealing Flop ** [ Qd, 7c, 2h ]\n" +
				"Player4 is all-In  [$7.80]\n" +
				"Player1 calls [$5.80].\n" +
				"** Dealing River ** [ Th ]\n" +
				"Player4 shows [ 7d, 2c ] two pairs, sevens and twos.\n" +
				"Player2 doesn't show [ Jc, Js ]a pair of jacks.\n" +
				"Player3 mucks\n" +
				"Player4 wins $19.60 from  the main pot  with two pairs, sevens and twos.\n"));
			// "doesn't show [" gives NOSHOW, not SHOW, because it lacks " shows [". Spaces inside
			// the card brackets are removed.
			Assert.Equal("1\tGAME\t4000000001\n5\tSEAT\t1\tPlayer1\t$24.10\n7\tSTAGE\tpreflop\n8\tOWNER\tPlayer1\n" +
				"9\tACTION\tPlayer2\tfolds\n10\tSTAGE\tflop\tQd,7c,2h\n11\tALLIN\tPlayer4\n12\tACTION\tPlayer1\tcalls\n" +
				"13\tSTAGE\triver\tTh\n14\tSHOW\tPlayer4\t7d,2c\n15\tNOSHOW\tPlayer2\n16\tMUCK\tPlayer3\n17\tWINS\tPlayer4\t$19.60\n",
				File.ReadAllText("TableFile.txt"));
		}

		[Fact]
		public void TitanLog_KeepsEveryShowAndWinOfAHand()
		{
			ParseTitan.parse_logfile(Log(
				"<session>\n" +
				" <game gamecode=\"2855468557\">\n" +
				"    <player seat=\"1\" name=\"Player1\" chips=\"$10.00\" dealer=\"1\" win=\"$1.70\" bet=\"$1.70\"/>\n" +
				"    <player seat=\"3\" name=\"Player3\" chips=\"$12.25\" dealer=\"0\" win=\"$1.70\" bet=\"$1.70\"/>\n" +
				"   <cards type=\"Pocket\" player=\"Player1\">HA DK</cards>\n" +
				"   <cards type=\"Pocket\" player=\"Player2\">X X</cards>\n" +
				"   <cards type=\"Pocket\" player=\"Player3\">CK CQ</cards>\n" +
				"   <action no=\"3\" player=\"Player1\" type=\"6\" sum=\"$0.30\"/>\n" +
				" </game>\n"));
			StandardParser.parse_file();
			// The hidden "X X" cards of Player2 leave no line here.
			Assert.Equal("Game 2855468557: Player1 shows HA,DK\nGame 2855468557: Player3 shows CK,CQ\n", StandardParser.CardsPlayed);
			// Both win attributes become wins in the same hand.
			Assert.Equal("Game 2855468557: Player1 wins $1.70, Player3 wins $1.70\n", StandardParser.GameHistory);
		}

		[Fact]
		public void TitanLog_ReadsTheLayoutThatItsCommentsShow()
		{
			ParseTitan.parse_logfile(Log(
				"<session>\n" +
				" <game gamecode=\"7\">\n" +
				"  <round sound=\"1\" state=\"0\" round=\"0\" cursound=\"421\">\n" +
				"   <player t=\"Player1\" seat=\"9\" type=\"0\" allin=\"false\" chips=\"26.00\" win=\"26.00\"/>\n" +
				"   <cards type=\"Pocket\" player=\"Player1\">T h  6 d</cards>\n" +
				"   <action round=\"0\" type=\"3\" talkname=\"Player1\"><player t=\"Player1\" seat=\"9\" type=\"3\" chips=\"23.40\" win=\"0.00\"/></action>\n" +
				"  <round sound=\"0\" state=\"0\" round=\"1\" cursound=\"421\">\n" +
				" </game>\n"));
			// The exact text is pinned, including two empty lines, numbers out of order and a
			// trailing " " field on WINS, so any change to this output fails here.
			Assert.Equal("2\tGAME\t7\n3\tSTAGE\tpreflop\n4\tSEAT\t9\tPlayer1\t26.00\n\n\n6\tACTION\tPlayer1\tcalls\n" +
				"5\tSHOW\tPlayer1\tT,h,,6,d\n4\tWINS\tPlayer1\t26.00\t \n", File.ReadAllText("TableFile.txt"));
		}
	}
}
