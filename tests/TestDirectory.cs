using System;
using System.IO;
using System.Windows.Forms;
using Xunit;

// the program keeps its files and state in the working directory and in static fields
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PokerMate3.Tests
{
	/// <summary>
	/// Runs each test in a new, empty working directory.
	/// </summary>
	public abstract class TestDirectory
	{
		protected TestDirectory()
		{
			string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
			Directory.CreateDirectory(dir);
			Directory.SetCurrentDirectory(dir);
			Validation.LicenseChecksum1 = "";
			Validation.DemoDays = 0;
		}

		/// <summary>
		/// The dialog as chooseButton_Click leaves it: FileName names the copy of the log.
		/// </summary>
		protected static OpenFileDialog Log(string text)
		{
			File.WriteAllText("logfile.txt", text);
			OpenFileDialog dialog = new OpenFileDialog();
			dialog.FileName = Path.GetFullPath("logfile.txt");
			return dialog;
		}
	}
}
