using System;
using System.Windows.Forms;


namespace PokerMate3
{
    public class ParseParty
    {
        public static void parse_logfile(OpenFileDialog openFileDialog1)
        {
            ParseStars.parse_logfile(openFileDialog1, handle_line);
        }

        /// <summary>
        /// Returns one record ending in "\n" without a line number, or "", in the form of
        /// ParseStars.handle_line. The checks run in order and the first match wins.
        /// </summary>
        public static string handle_line(string line)
        {
            // #Game No : 4000000001
            if (line.StartsWith("#Game No"))
            {
                return "GAME\t" + line.Split(':')[1].Trim() + "\n";
            }

            // Seat 1: Player1 ( $24.10 )
            if (line.StartsWith("Seat") && line.IndexOf('(') > 0)
            {
                string[] parts = line.Split(':');
                string seat = parts[0].Split(' ')[1];
                string[] parts2 = parts[1].Split('(');
                string player = parts2[0].Trim();
                string inchips = parts2[1].Split(')')[0].Trim();
                return "SEAT\t" + seat + "\t" + player + "\t" + inchips + "\n";
            }

            if (line.StartsWith("** Dealing down cards **"))
            {
                return "STAGE\tpreflop\n";
            }

            // Dealt to Player1 [  Ah Qs ]
            if (line.StartsWith("Dealt to"))
            {
                string player = line.Substring(9, line.IndexOf('[') - 9).Trim();
                return "OWNER\t" + player + "\n";
            }

            // ** Dealing Flop ** [ Qd, 7c, 2h ]; the turn and the river likewise
            if (line.StartsWith("** Dealing "))
            {
                string stage = line.Split(' ')[2].ToLower();
                string cards = line.Split('[')[1].Split(']')[0].Replace(" ", "");
                return "STAGE\t" + stage + "\t" + cards + "\n";
            }

            // Player4 shows [ 7d, 2c ] two pairs, sevens and twos.
            if (line.IndexOf(" shows [") > 0)
            {
                string name = line.Substring(0, line.IndexOf(" shows ["));
                string cards = line.Split('[')[1].Split(']')[0].Replace(" ", "");
                return "SHOW\t" + name + "\t" + cards + "\n";
            }

            if (line.IndexOf(" doesn't show") > 0)
            {
                return "NOSHOW\t" + line.Substring(0, line.IndexOf(" doesn't show")) + "\n";
            }

            if (line.IndexOf(" mucks") > 0)
            {
                return "MUCK\t" + line.Substring(0, line.IndexOf(" mucks")) + "\n";
            }

            // Player4 wins $19.60 from  the main pot  with two pairs, sevens and twos.
            if (line.IndexOf(" wins ") > 0)
            {
                int start1 = line.IndexOf(" wins ");
                string amount = line.Substring(start1 + 6).Split(' ')[0];
                return "WINS\t" + line.Substring(0, start1) + "\t" + amount + "\n";
            }

            // Player4 is all-In  [$7.80]
            if (line.IndexOf(" is all-In") > 0)
            {
                return "ALLIN\t" + line.Substring(0, line.IndexOf(" is all-In")) + "\n";
            }

            // Player1 raises [$1].
            foreach (string verb in new string[] { "folds", "checks", "calls", "bets", "raises" })
            {
                if (line.IndexOf(" " + verb) > 0)
                    return "ACTION\t" + line.Substring(0, line.IndexOf(" " + verb)) + "\t" + verb + "\n";
            }

            return "";
        }
    }
}
