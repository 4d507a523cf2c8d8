using System;
using System.Globalization;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace PokerMate3
{
	/// <summary>
	/// Licence file and demo period checks. Like the program's other files, license.dat and the
	/// demo's record are kept in the working directory.
	/// </summary>
	public class Validation
	{
		// the checksum read from license.dat, or "demo" in demo mode
		public static string LicenseChecksum1 = "";
		// whole days left in the demo; 0 for a registered user
		public static int DemoDays = 0;

		private const int DemoPeriod = 14;
		private const string DemoFile = "demo.dat";
		private static string[] PokerClients = { "PokerStars", "Titan Poker", "Absolute Poker", "Party Poker" };

		public static bool parse_license()
		{
			LicenseChecksum1 = "";
			if (File.Exists("license.dat"))
			{
				LicenseChecksum1 = File.ReadAllText("license.dat").Trim();
			}
			return LicenseChecksum1.Length > 0;
		}

		/// <summary>
		/// A licence holds for the player that the log names as its owner.
		/// </summary>
		public static bool validate_license()
		{
			if (LicenseChecksum1.Equals("demo"))
			{
				return demo_not_expired();
			}
			string owner = StandardParser.LicenseOwner;
			return owner.Length > 0 && checksum(owner).Equals(LicenseChecksum1);
		}

		/// <summary>
		/// Records the first start's date when no record is there, and counts the demo's days
		/// from it.
		/// </summary>
		public static bool demo_not_expired()
		{
			if (!File.Exists(DemoFile))
			{
				File.WriteAllText(DemoFile, DateTime.Today.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));
			}
			DateTime firstStart = DateTime.ParseExact(File.ReadAllText(DemoFile).Trim(), "yyyy-MM-dd", CultureInfo.InvariantCulture);
			DemoDays = DemoPeriod - (DateTime.Today - firstStart).Days;
			// a first start after today means the clock was set back
			return DemoDays > 0 && DemoDays <= DemoPeriod;
		}

		public static string check_installed_programs()
		{
			string programFiles = Environment.GetEnvironmentVariable("ProgramFiles");
			string found = "";
			if (programFiles == null)
			{
				return found;
			}
			foreach (string client in PokerClients)
			{
				if (Directory.Exists(Path.Combine(programFiles, client)))
				{
					found += client + " is installed.\n";
				}
			}
			return found;
		}

		private static string checksum(string owner)
		{
			byte[] hash = MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(owner));
			return BitConverter.ToString(hash).Replace("-", "");
		}
	}
}
