using System;
using System.Collections.Generic;
using System.Windows.Forms; 
using System.IO; 


namespace PokerMate3
{
    public class ParseTitan
    {

        /* inputs * 
         * 
A <round> represents a betting round. The pre-flop is round="0", the flop round="1", the turn round="2" and the river round="3". 

The <cards type="Flop">, <cards type="Turn"> and <cards type="River"> tags always list the community cards in a row. 

A <player> reports the seat and chip statistic of a player. The chips attribute describes the number of chips in the player's stack,
the win attribute the number of chips the player won. 

The pocket <cards>, attributed as type="Pocket", are the hole cards of the players. Hidden cards are represented by capital X's. 
One card is represented by the value of the card and its suit (s, h, d, c). 

The actions of a player are represented by a <player> tag with a type attribute, with the values: 

fold - 0, 
timeout - 1, 
auto-fold - 2, 
call - 3, 
check - 4, 
bet - 5, 
raise - 6, 
all-in - 7 
        */

        public static void parse_logfile(OpenFileDialog openFileDialog1)
        {
            string textFileName = openFileDialog1.FileName;

            int linenumber = 0;

            using (openFileDialog1.OpenFile())
            {
                // Any failure opening, reading or writing ends the run silently; lines already
                // written stay in the output file.
                try
                {
                    // The output path is relative, so the file lands in the current working
                    // directory and is overwritten on each run.
                    using (StreamWriter outputFile = new StreamWriter("TableFile.txt"))
                    {
                        using (StreamReader sr = new StreamReader(textFileName))
                        {
                            String line;
                            String winline = "";
                            String showline = "";

                            while ((line = sr.ReadLine()) != null)
                            {
                                linenumber++; 
                                // A line containing "/game" closes a hand, so the held SHOW and
                                // WINS lines are written here, before this line's own output, so
                                // they come after the hand's actions. SHOW goes before WINS.
                                // IndexOf must be above zero, so a match at the very start of the
                                // line is not counted.
                                if (line.IndexOf("/game") > 0)
                                {
                                    if (showline.Length > 0)
                                    {
                                        outputFile.Write(showline);
                                        showline = ""; 
                                    }
                                    if (winline.Length > 0)
                                    {
                                        outputFile.Write(winline);
                                        winline = ""; 
                                    }

                                }
                                string msg = handle_line(linenumber, line);
                                // SHOW and WINS lines are pulled out of the returned text and held
                                // back until the hand closes; other lines of the same text are
                                // written at once.
                                if ((msg.IndexOf("WINS") > 0) || (msg.IndexOf("SHOW") > 0))
                                {
                                    // Splitting on '\n' leaves an empty last piece, which falls to
                                    // the else branch and adds a lone "\n" to msg, so an empty
                                    // line may be written.
                                    string[] parts = msg.Split('\n');
                                    msg = "";

                                    foreach (string part in parts)
                                    {
                                        if (part.IndexOf("WINS") > 0)
                                        {
                                            // Every WINS and SHOW of a hand is held, in order.
                                            winline += part+"\n"; 
                                        }
                                        else if (part.IndexOf("SHOW") > 0)
                                        {
                                            showline += part+"\n"; 
                                        }
                                        else
                                            msg = msg + part+"\n"; 
                                    }
                                }
                                if (msg.Length > 0)
                                    outputFile.Write(msg);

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
        /// Returns zero or more tab-separated records, each ending in "\n" and starting with the
        /// line number, or "" when the line carries nothing of interest or any step throws.
        /// </summary>
        public static string handle_line(int lineNumber, string line)
        {
            try
            {

                // removes any leading spaces 
                line = line.TrimStart(' ');

                // The tag must not start the trimmed line (IndexOf above zero), so this matches a
                // closing "</nickname>" on the same line, not a bare opening tag. Text between the
                // first '>' and the next '<' is taken as the name.
                if (line.IndexOf("nickname>") > 0)
                {
                    string[] parts1 = line.Split('>');
                    string[] parts2 = parts1[1].Split('<');
                    string nickname = parts2[0]; 
                    string retstr = lineNumber+"\tOWNER\t" + nickname + "\n";
                    return retstr;
                }

                if (line.IndexOf("gamecode") > 0)
                {
                    // The game code is taken as the first quoted value on the line.
                    string[] parts = line.Split('"');
                    string gamecode = parts[1];
                    string retstr = lineNumber+"\tGAME\t" + gamecode + "\n";
                    return retstr;
                }

                // <player t="Player1" seat="9" type="0" allin="false" chips="26.00" win="26.00"/>
                if (line.StartsWith("<player") && line.IndexOf("seat") > 0)
                {
                    string retstr = "";
                    // Splitting on '/' gives one piece per self-closing player tag. Attributes are
                    // taken by name, in any order; the name is in t, or in name.
                    string[] parts1 = line.Split('/');
                    foreach (string part1 in parts1)
                    {
                        string seat = attribute(part1, "seat");
                        // A piece not holding a seat attribute is skipped.
                        if (seat.Length > 0)
                        {
                            string name = attribute(part1, "t", "name");
                            string chips = attribute(part1, "chips");
                            // Thousands separators are stripped so "1,250.00" becomes "1250.00".
                            chips = chips.Replace(",", "");
                            string win = attribute(part1, "win");
                            win = win.Replace("\"", "");

                            if (name.Length > 0)
                            {
                                retstr = retstr + lineNumber+"\tSEAT\t" + seat + "\t" + name + "\t" + chips + "\n";
                                // A length above one skips a win value of one character; "0.00"
                                // still passes, so zero winnings give a WINS record.
                                if (win.Length > 1)
                                    retstr = retstr + lineNumber+"\tWINS\t" + name + "\t" + win + "\t \n"; // it seems the pot value is always missing 
                            }
                        }
                    }

                    return retstr;
                }

                if (line.StartsWith("<round"))
                {
                    string retstr = "";
                    // <round sound="0" state="0" round="0" cursound="421">
                    // Only round number "0" (attribute round, or no) gives a preflop STAGE record,
                    // later rounds give nothing here because flop, turn and river come from their
                    // cards tags.
                    if (attribute(line, "round", "no").Equals("0"))
                    {
                        retstr = lineNumber + "\tSTAGE\tpreflop\n";
                    }
                    return retstr;
                }

                if (line.IndexOf("cards type") > 0 || line.IndexOf("<action") >= 0)
                {
                    string retmsg = "";
                    string[] parts = line.Split('>');
                    // <cards type="Pocket" player="Player1">T h  6 d</cards> 
                    if (parts[0].IndexOf("Pocket") > 0)
                    {
                        line = line.Replace("><", "#");
                        parts = line.Split('#');
                        foreach (string part in parts)
                        {
                            if (part.IndexOf("cards") >= 0 && part.IndexOf("\"Pocket\"") > 0)
                            {
                                string[] parts2 = part.Split('"');
                                string name = parts2[3];
                                string[] parts3 = part.Split('/');
                                // The text between the tag's '>' and the next '<', for example
                                // "T h  6 d".
                                string cards = parts3[0].Split('>')[1].TrimEnd('<');
                                // Hidden cards contain X and give no SHOW record.
                                if (cards.IndexOf("X") < 0)
                                {
                                    cards = cards.Replace(" ", ",");
                                    retmsg = retmsg + lineNumber+"\tSHOW\t" + name + "\t" + cards + "\n";
                                }
                            }
                        }
                    }

                    //   <cards type="Flop">7 c  Q s  8 c  A c  J h</cards> 
                    string[] parts1 = line.Split('>');
                    if (parts1[0].IndexOf("Flop") > 0)
                    {
                        string[] parts2 = parts1[1].Split('<');
                        string flopCards = parts2[0];
                        flopCards = flopCards.Replace(' ', ',');
                        // Assigning here, not appending, discards any SHOW records built above on
                        // the same line.
                        retmsg = lineNumber+"\tSTAGE\tflop\t" + flopCards + "\n";
                    }

                    //   <cards type="Turn">7 c  Q s  8 c  A c  J h</cards> 
                    else if (parts1[0].IndexOf("Turn") > 0)
                    {
                        string[] parts2 = parts1[1].Split('<');
                        string turnCard = parts2[0];
                        retmsg = lineNumber+"\tSTAGE\tturn\t" + turnCard + "\n";
                    }

                    //    <cards type="River">7 c  Q s  8 c  A c  J h</cards>
                    else if (parts1[0].IndexOf("River") > 0)
                    {
                        string[] parts2 = parts1[1].Split('<');
                        string riverCard = parts2[0];
                        retmsg = lineNumber+"\tSTAGE\triver\t" + riverCard + "\n";
                    }

                    //   <action round="1" hand="0.00" type="3" text="Player1 call " state="0" largebet="false" talkpos="-1" talkname="Player1" talktext="call"><player t="Player1" seat="7" type="3" allin="false" chips="23.40" win="0.00"/></action> 
                    line = line.Replace("><", "> <");
                    parts = line.Split(' ');

                    int i = 0;
                    string plname = "";
                    string nextpart = "";
                    for (i = 0; i < parts.Length; i++)
                    {
                        nextpart = parts[i];

                        if (nextpart.StartsWith("<"))
                        {
                            // The result of Remove is not kept, so tokens starting with '<' are
                            // simply skipped, including an attribute glued to its tag name.
                            nextpart.Remove(0, 1);
                        }
                        else if (nextpart.IndexOf('=') > 0)
                        {
                            string[] parts2 = nextpart.Split('=');
                            // The name is in the action's player attribute, or in the t
                            // attribute of the player tag inside the action.
                            if (parts2[0].Equals("player") || parts2[0].Equals("t"))
                            {
                                plname = parts2[1];
                                plname = plname.Replace("\"", "");
                            }
                            else if (parts2[0].Equals("type") && plname.Length > 0)
                            {
                                string typ = parts2[1];
                                typ = typ.Replace("\"", "");

                                if (typ.Equals("0"))
                                {
                                    retmsg = retmsg + lineNumber+"\tACTION\t" + plname + "\tfolds\n";
                                }
                                else if (typ.Equals("1") || typ.Equals("2")) // time out = 1; auto-fold = 2
                                {
                                    // no output for time outs and auto-folds
                                }
                                else if (typ.Equals("3"))
                                {
                                    retmsg = retmsg + lineNumber+"\tACTION\t" + plname + "\tcalls\n";
                                }
                                else if (typ.Equals("4"))
                                {
                                    retmsg = retmsg + lineNumber+"\tACTION\t" + plname + "\tchecks\n";
                                }
                                else if (typ.Equals("5"))
                                {
                                    retmsg = retmsg + lineNumber+"\tACTION\t" + plname + "\tbets\n";
                                }
                                else if (typ.Equals("6"))
                                {
                                    retmsg = retmsg + lineNumber+"\tACTION\t" + plname + "\traises\n";
                                }
                                else if (typ.Equals("7"))
                                {
                                    retmsg = retmsg + lineNumber+"\tALLIN\t" + plname + "\n";
                                }
                            }
                        }

                    }
                    return retmsg;
                }

            }
            catch (Exception)
            {
            }

            // the line could not be quickParsed - no output for that line 
            return "";
        }

        /// <summary>
        /// The value of the first of the named attributes that the tag holds, or "".
        /// </summary>
        private static string attribute(string tag, params string[] names)
        {
            string[] parts = tag.Split('"');
            foreach (string name in names)
            {
                for (int i = 1; i < parts.Length; i += 2)
                {
                    if (parts[i - 1].EndsWith(" " + name + "="))
                        return parts[i];
                }
            }
            return "";
        }
    }
}
