/*
 * Builds the main form in a new, empty directory and reads its controls by name to check what it
 * shows at startup. It covers three starts: a first demo start, a demo begun 30 days earlier, and
 * a licence file that fits no owner. The last test replays the steps after a log is chosen and
 * calls a private method through reflection.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace PokerMate3.Tests
{
	public class SoftwareBuddyTests : TestDirectory
	{
		static Control Find(Form form, string name)
		{
			// The string indexer looks up a direct child by Name and returns null when none has
			// it.
			return form.Controls[name];
		}

		[Fact]
		public void DemoStart_WarnsAboveTheRequestToChooseALog()
		{
			// With no license.dat or demo.dat yet, the form starts a 14-day demo.
			using (SoftwareBuddy form = new SoftwareBuddy())
			{
				string message = Find(form, "messageWindow").Text;
				int warning = message.IndexOf("THIS DEMO WILL STOP WORKING IN 14 DAYS!");
				int hint = message.IndexOf("Click 'Buy Now'");
				int request = message.IndexOf("PLEASE CHOOSE THE LOG FILE FOR YOUR TABLE.");
				// All three texts must be present and in this order, since a missing one gives -1
				// and breaks the chain. The message is shown if the assertion fails.
				Assert.True(warning >= 0 && warning < hint && hint < request, message);
				Assert.Equal("Demo expires in 14 days.", Find(form, "statusLabel").Text);
				Assert.Equal("Poker Mate v3.1 (Demo Mode)", form.Text);
			}
		}

		[Fact]
		public void ExpiredDemo_DisablesChooseFile()
		{
			// A start 30 days back gives 14 - 30 = -16 days left.
			File.WriteAllText("demo.dat", DateTime.Today.AddDays(-30).ToString("yyyy-MM-dd"));
			using (SoftwareBuddy form = new SoftwareBuddy())
			{
				Assert.Equal("Demo period ended.", Find(form, "statusLabel").Text);
				Assert.False(Find(form, "chooseButton").Enabled);
			}
		}

		[Fact]
		public void LicenceThatDoesNotFitTheLogsOwner_IsRefused()
		{
			// checksum yields 32 hex digits, so this 16-character value can match no owner.
			File.WriteAllText("license.dat", "0123456789ABCDEF");
			using (SoftwareBuddy form = new SoftwareBuddy())
			{
				Assert.Equal("License file found.", Find(form, "statusLabel").Text);
				// what chooseButton_Click does once the dialog has named the log
				OpenFileDialog dialog = Log("PokerStars Game #1: Hold'em\nDealt to Alice [Ah Kd]\n");
				StandardParser.detect_build(dialog, dialog.FileName);
				ParseStars.parse_logfile(dialog);
				StandardParser.parse_file();
				// The method is a private instance method with no parameters, hence the binding
				// flags and the null argument list.
				typeof(SoftwareBuddy).GetMethod("update_text_windows", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, null);

				Assert.Equal("Alice", StandardParser.LicenseOwner);
				Assert.Equal("Unable to validate.", Find(form, "statusLabel").Text);
				Assert.False(Find(form, "chooseButton").Enabled);
			}
		}
	}
}
