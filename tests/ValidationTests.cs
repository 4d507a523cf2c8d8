/*
 * Checks the licence and demo rules of Validation and the client-folder scan, using files in a new
 * working directory and a temporary ProgramFiles variable.
 */
using System;
using System.IO;
using Xunit;

namespace PokerMate3.Tests
{
	public class ValidationTests : TestDirectory
	{
		[Fact]
		public void Licence_IsRefusedWithoutFileOrOwner()
		{
			Assert.False(Validation.parse_license());
			Assert.Equal("", Validation.LicenseChecksum1);

			// The trailing newline is trimmed away before the checksum is stored.
			File.WriteAllText("license.dat", "0123456789ABCDEF\n");
			Assert.True(Validation.parse_license());
			// A log with no OWNER record leaves the owner empty, so the licence is refused before
			// any comparison.
			File.WriteAllText("TableFile.txt", "1\tGAME\t7\n");
			StandardParser.parse_file();
			Assert.False(Validation.validate_license());
		}

		[Fact]
		public void Demo_EndsAfterItsPeriod()
		{
			Assert.True(Validation.demo_not_expired());
			Assert.Equal(14, Validation.DemoDays);
			Assert.True(File.Exists("demo.dat"));

			// 14 days back leaves 0 days, which is expired. A start tomorrow gives 15 days, above
			// the period, so it is refused too.
			File.WriteAllText("demo.dat", DateTime.Today.AddDays(-14).ToString("yyyy-MM-dd"));
			Assert.False(Validation.demo_not_expired());
			File.WriteAllText("demo.dat", DateTime.Today.AddDays(1).ToString("yyyy-MM-dd"));
			Assert.False(Validation.demo_not_expired());
		}

		[Fact]
		public void InstalledPrograms_NamesClientFoldersUnderProgramFiles()
		{
			Directory.CreateDirectory(Path.Combine("pf", "PokerStars"));
			Environment.SetEnvironmentVariable("ProgramFiles", Path.GetFullPath("pf"));
			try
			{
				Assert.Equal("PokerStars is installed.\n", Validation.check_installed_programs());
			}
			finally
			{
				// Setting null removes the variable, even when the assertion fails.
				Environment.SetEnvironmentVariable("ProgramFiles", null);
			}
		}
	}
}
