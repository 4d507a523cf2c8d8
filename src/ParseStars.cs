/*
 * Reads a hand-history text log line by line and turns each recognised line into a tab-separated
 * record (GAME, SEAT, STAGE, OWNER, ALLIN, ACTION, SHOW, MUCK, NOSHOW or WINS), which is written
 * to TableFile.txt prefixed with its source line number. The one-argument parse_logfile runs the
 * shared file loop with this class's handle_line, and the two-argument overload accepts any other
 * per-line parser. A line whose parsing throws is skipped; an exception outside the per-line step
 * ends the run with no error shown.
 */
using System;
using System.Linq;
using System.Windows.Forms; 
using System.IO; 


namespace PokerMate3
{
    public class ParseStars
    {
        public ParseStars()
        {

        }

        /// <summary>
        /// Runs the shared loop with this class's handle_line as the per-line parser.
        /// </summary>
        public static void parse_logfile(OpenFileDialog openFileDialog1)
        {
            parse_logfile(openFileDialog1, handle_line);
        }

        /// <summary>
        /// The file loop that the line-by-line parsers share; handle_line is the site's own.
        /// </summary>
        public static void parse_logfile(OpenFileDialog openFileDialog1, Func<string, string> handle_line)
        {
            // The file is read again by path through the StreamReader below; the stream from
            // OpenFile is only held open by the using block and is not read.
            string textFileName = openFileDialog1.FileName;

            int linenumber = 0;

            using (openFileDialog1.OpenFile())
            {
                try
                {
                    // The relative path resolves against the current working directory, and each
                    // run overwrites the previous output.
                    using (StreamWriter outputFile = new StreamWriter("TableFile.txt"))
                    {
                        using (StreamReader sr = new StreamReader(textFileName))
                        {
                            String line;
                            while ((line = sr.ReadLine()) != null)
                            {
                                // Every line is counted, including lines that give no record, so
                                // the prefix always matches the line's position in the source
                                // file.
                                linenumber++;
                                // An exception from handle_line, such as an index out of range on
                                // an unexpected line shape, drops only that line and the loop
                                // continues.
                                try
                                {
                                    string msg = handle_line(line);
                                    if (msg.Length > 0)
                                        outputFile.Write(linenumber + "\t" + msg);

                                }
                                catch (Exception)
                                { }
                            }
                        }
                    }

                }
                catch (Exception)
                {
                }
            }


               
        }

        /// <summary>
        /// The tests run in order and the first match returns. The action tests look for their word
        /// anywhere after the first character, so their order decides which record a line gets.
        /// </summary>
        public static string handle_line(string line)
        {
            // GAME #
            if (line.StartsWith("PokerStars Game"))
            {
                // For "PokerStars Game #12345: Hold'em", the text after '#' is "12345: Hold'em",
                // and cutting at ':' gives "12345".
                string[] parts = line.Split('#');
                string[] parts2 = parts[1].Split(':');
                string gamecode = parts2[0];
                string fullline = "GAME\t" + gamecode+"\n";
                return fullline;
            }

            // seats
            if (line.StartsWith("Seat") && line.IndexOf("chips") > 0)
            {
                // "Seat 1: Player1 (1500 in chips)" splits on ':' into "Seat 1" and " Player1
                // (1500 in chips)". That gives seat "1" and player "Player1". The split on '('
                // below then yields "1500".
                string[] parts = line.Split(':');
                string[] parts2 = parts[0].Split(' ');
                string seat = parts2[1];
                string[] parts4 = parts[1].Split('(');
                string player = parts4[0].Trim();
                parts = line.Split('(');
                string[] parts3 = parts[1].Split(' ');
                string inchips = parts3[0];
                inchips = inchips.Trim();
                string fullline = "SEAT\t" + seat + "\t" + player + "\t" + inchips + "\n";
                return fullline;
            }
            // card dealt
            // *** HOLE CARDS ***
            if (line.StartsWith("*** HOLE CARDS ***"))
            {
                string fullline = "STAGE\tpreflop\n";
                return fullline;
            }

            // Dealt to Player1 [Td Th]

            if (line.StartsWith("Dealt to"))
            {
                // In "Dealt to Player1 [Td Th]" the third space-separated word is "Player1". The
                // '[' split also handles a name written directly against the bracket.
                string[] parts = line.Split(' ');
                string[] parts2 = parts[2].Split('[');
                string player = parts2[0];
                string fullline = "OWNER\t" + player+"\n";
                return fullline;
            }

            // *** FLOP *** [9s 7c 3h]
            if (line.StartsWith("*** FLOP ***"))
            {
                string[] parts = line.Split('[');
                string[] parts2 = parts[1].Split(']');
                string flop = parts2[0];
                // Spaces become commas, so "9s 7c 3h" is written as "9s,7c,3h".
                flop = flop.Replace(' ', ',');
                string fullline = "STAGE\tflop\t" + flop+"\n";
                return fullline;
            }

            // *** TURN *** [9s 7c 3h] [4d]
            if (line.StartsWith("*** TURN ***"))
            {
                string[] parts = line.Split('[');
                // The second bracket group holds only the new card, so "[9s 7c 3h] [4d]" gives
                // "4d".
                string[] parts2 = parts[2].Split(']');
                string turn = parts2[0];
                turn = turn.Replace(' ', ',');
                string fullline = "STAGE\tturn\t" + turn+"\n";
                return fullline;
            }


            // *** RIVER *** [9s 7c 3h 4d] [4h]
            if (line.StartsWith("*** RIVER ***"))
            {
                string[] parts = line.Split('[');
                string[] parts2 = parts[2].Split(']');
                string river = parts2[0];
                river = river.Replace(' ', ',');
                string fullline = "STAGE\triver\t" + river+"\n";
                return fullline;
            }

            // Player1: bets $5 and is all-in
            // Tested before bets, calls and raises, as every all-in line holds one of them.
            if (line.IndexOf("is all-in") > 0)
            {
                // The player is the text before the first ':'. The same rule applies to the action
                // records below.
                string[] parts = line.Split(':');
                string fullline = "ALLIN\t" + parts[0] + "\n";
                return fullline;
            }

            // Player1: checks 
            if (line.IndexOf("checks") > 0)
            {
                string[] parts = line.Split(':');
                string fullline = "ACTION\t" + parts[0] + "\tchecks\n";
                return fullline;
            }

            // Player1: folds 
            if (line.IndexOf("folds") > 0)
            {
                string[] parts = line.Split(':');
                string fullline = "ACTION\t" + parts[0] + "\tfolds\n";
                return fullline;
            }

            // Player1: bets $0.06 
            if (line.IndexOf("bets") > 0)
            {
                string[] parts = line.Split(':');
                string fullline = "ACTION\t" + parts[0] + "\tbets\n";
                return fullline;
            }

            // Player1: calls $20
            if (line.IndexOf("calls") > 0)
            {
                string[] parts = line.Split(':');
                string fullline = "ACTION\t" + parts[0] + "\tcalls\n";
                return fullline;
            }

            // Player1: raises $5.50 to $22 
            if (line.IndexOf("raises") > 0)
            {
                string[] parts = line.Split(':');
                string fullline = "ACTION\t" + parts[0] + "\traises\n";
                return fullline;
            }

            // Player1: shows [Kc 8c]
            if (line.IndexOf("shows") > 0)
            {
                string[] parts = line.Split(':');
                string name = parts[0];
                // For "Player1: shows [Kc 8c] (a pair)", the text between '[' and ']' is "Kc 8c",
                // which becomes "Kc,8c".
                parts = line.Split('[');
                string cds = parts[1];
                string[] parts2 = cds.Split(']');
                cds = parts2[0];
                cds = cds.Replace(' ', ',');
                string fullline = "SHOW\t" + name + "\t" + cds + "\n";
                return fullline;
            }

            if (line.IndexOf("mucks") > 0)
            {
                string[] parts = line.Split(':');
                string fullline = "MUCK\t" + parts[0] + "\n";
                return fullline;
            }

            if (line.IndexOf("doesn't show") > 0)
            {
                string[] parts = line.Split(':');
                string fullline = "NOSHOW\t" + parts[0] + "\n";
                return fullline;
            }

            // Player1 collected $0.28 from pot
            if (line.IndexOf("collected") > 0)
            {
                int start1 = line.IndexOf("collected");
                string player = line.Substring(0, start1);
                player = player.Trim();
                int start2 = line.IndexOf(" from");
                // The offset 10 is the length of "collected" plus its space. In "Player1 collected
                // $0.28 from pot", start1 is 8 and start2 is 23, so 5 characters from index 18
                // give "$0.28".
                string amount = line.Substring(start1 + 10, start2 - start1 - 10);
                string fullline = "WINS\t" + player + "\t" + amount+"\n";
                return fullline;
            }

            // The empty string tells the file loop to write nothing for this line.
            return "";

        }
    }
}
