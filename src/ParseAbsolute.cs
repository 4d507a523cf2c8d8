/*
 * Turns a hand history whose hands open with "Stage #" lines into the tab-separated records that
 * StandardParser reads. parse_logfile passes handle_line to ParseStars.parse_logfile. As the tests
 * show, that call writes each non-empty record to TableFile.txt after the number of the log line
 * it came from. handle_line tests a line against each known shape in turn and returns at the first
 * match, so the order of the checks decides the result.
 */
using System;
using System.Windows.Forms;


namespace PokerMate3
{
    public class ParseAbsolute
    {
        public static void parse_logfile(OpenFileDialog openFileDialog1)
        {
            ParseStars.parse_logfile(openFileDialog1, handle_line);
        }

        /// <summary>
        /// Returns one record ending in "\n" without a line number, or "", in the form of
        /// ParseStars.handle_line.
        /// </summary>
        public static string handle_line(string line)
        {
            // Stage #736700123: Holdem  No Limit $0.10 - 2006-08-17 06:52:10 (ET)
            if (line.StartsWith("Stage #"))
            {
                // The game line also holds " - " and a time with colons, so it must be caught
                // before the dash branch. The number is the text between '#' and the first ':'
                // after it, e.g. "736700123".
                string[] parts = line.Split('#');
                string[] parts2 = parts[1].Split(':');
                return "GAME\t" + parts2[0] + "\n";
            }

            // Seat 3 - Player3 ($8.45 in chips)
            if (line.StartsWith("Seat") && line.IndexOf("in chips") > 0)
            {
                string seat = line.Split(' ')[1];
                // Skipping the three characters of " - " and cutting at the last '(' gives the
                // name, so "Seat 3 - Player3 ($8.45 in chips)" yields Player3 and $8.45. Summary
                // lines such as "Seat 3: Player3 (dealer) Folded" lack "in chips" and get no
                // record.
                int start = line.IndexOf(" - ") + 3;
                int open = line.LastIndexOf('(');
                string player = line.Substring(start, open - start).Trim();
                string inchips = line.Substring(open + 1).Split(' ')[0];
                return "SEAT\t" + seat + "\t" + player + "\t" + inchips + "\n";
            }

            if (line.StartsWith("*** POCKET CARDS ***"))
            {
                return "STAGE\tpreflop\n";
            }

            // Dealt to Player1 [10h Kd]
            if (line.StartsWith("Dealt to"))
            {
                // Nine is the length of "Dealt to ", so the name runs from there to the '['. The
                // cards themselves are not kept.
                string player = line.Substring(9, line.IndexOf('[') - 9).Trim();
                return "OWNER\t" + player + "\n";
            }

            // *** FLOP *** [Jc 7s 2d]; the turn and the river give the card in the last bracket
            if (line.StartsWith("*** FLOP ***") || line.StartsWith("*** TURN ***") || line.StartsWith("*** RIVER ***"))
            {
                string[] parts = line.Split('[');
                // Taking the last bracket keeps only the new card on the turn and river: "[Jc 7s
                // 2d] [Qh]" gives "Qh". The stage is the second space-separated word, lowercased.
                string cards = parts[parts.Length - 1].Split(']')[0];
                string stage = line.Split(' ')[1].ToLower();
                return "STAGE\t" + stage + "\t" + cards.Replace(' ', ',') + "\n";
            }

            // Player5 Collects $3.40 from main pot
            if (line.IndexOf(" Collects ") > 0)
            {
                int start1 = line.IndexOf(" Collects ");
                string player = line.Substring(0, start1);
                // Adding ten skips " Collects ", so the amount is the next word, e.g. "$3.40".
                string amount = line.Substring(start1 + 10).Split(' ')[0];
                return "WINS\t" + player + "\t" + amount + "\n";
            }

            // NAME - Verb ...
            int dash = line.IndexOf(" - ");
            if (dash > 0)
            {
                string name = line.Substring(0, dash);
                string rest = line.Substring(dash + 3);
                // Verbs match case-sensitively at the start of the text after " - ". Other verbs,
                // such as "Posts", give no record.
                foreach (string verb in new string[] { "Folds", "Checks", "Calls", "Bets", "Raises" })
                {
                    if (rest.StartsWith(verb))
                        return "ACTION\t" + name + "\t" + verb.ToLower() + "\n";
                }
                if (rest.StartsWith("All-In"))
                    return "ALLIN\t" + name + "\n";
                // Player5 - Shows [Qd 9d] (One pair, queens)
                if (rest.StartsWith("Shows"))
                    return "SHOW\t" + name + "\t" + rest.Split('[')[1].Split(']')[0].Replace(' ', ',') + "\n";
                if (rest.StartsWith("Mucks"))
                    return "MUCK\t" + name + "\n";
                if (rest.StartsWith("Does not show"))
                    return "NOSHOW\t" + name + "\n";
            }

            // An empty result makes the caller write nothing, so later record numbers skip this
            // line.
            return "";
        }
    }
}
