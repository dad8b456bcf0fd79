/*
 * Checks LogFile's files under DataPath. A created log starts with a header line and shows each
 * line on disk at once. Recreating keeps only the previous run as "game (Backup).log". Appending
 * writes an "appended" header and never makes a backup. GameLog.GameLogType chooses the header
 * style, and the detailed style frames it between two dash lines. LogFile's statics are reset
 * around each Run to imitate separate processes.
 */
using System.IO;
using tactical.gamelog;
using tactical.misc;
using Xunit;

namespace Game.Tests
{
	public class LogFileTests : TestHost
	{
		public LogFileTests()
		{
			ResetStatics(typeof(LogFile), typeof(GameLog));
		}

		// Reads the log while the game may still hold it open.
		private string[] Read(string name)
		{
			// FileShare.ReadWrite allows reading while LogFile still holds the file open for
			// writing. The trailing newline is trimmed so the last element is the last line.
			using (FileStream f = new FileStream(Path.Combine(DataPath, name), FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
				return new StreamReader(f).ReadToEnd().TrimEnd('\n').Split('\n');
		}

		// One process: open the log, write a line, close.
		private static void Run(bool append, string line)
		{
			// Clears any open file, so each call starts like a fresh process.
			ResetStatics(typeof(LogFile));
			Assert.True(append ? LogFile.AppendFile("game.log") : LogFile.CreateFile("game.log"));
			LogFile.WriteLine(line);
			LogFile.CloseFile();
		}

		[Fact]
		public void CreateFileWritesHeaderAndEachLineAtOnce()
		{
			Assert.True(LogFile.CreateFile("game.log"));
			LogFile.WriteLine("Level loaded");

			string[] lines = Read("game.log");
			Assert.StartsWith("Logfile created at ", lines[0]);
			Assert.Equal("Level loaded", lines[1]);
			// While game.log is open, a second CreateFile still returns true but writes no
			// other.log.
			Assert.True(LogFile.CreateFile("other.log"));
			Assert.False(File.Exists(Path.Combine(DataPath, "other.log")));
			LogFile.CloseFile();
		}

		[Fact]
		public void CreateKeepsOnlyThePreviousRunAsBackupAndFramesDetailedHeaders()
		{
			Run(false, "run 1");
			Run(false, "run 2");
			// Index 1 is the first line after the plain header.
			Assert.Equal("run 1", Read("game (Backup).log")[1]);
			GameLog.GameLogType = GameLog.GameLogTypes.LogfileDetailed;
			Run(false, "run 3");

			Assert.Equal(new[] { "run 2" }, Read("game (Backup).log")[1..]);
			string[] lines = Read("game.log");
			Assert.StartsWith("- Logfile created at: ", lines[1]);
			Assert.Equal(new[] { lines[0], "run 3" }, lines[2..]);
		}

		[Theory]
		[InlineData(false, false, "Logfile created at ")]
		[InlineData(false, true, "Logfile appended at ")]
		[InlineData(true, false, "- Logfile created at: ")]
		[InlineData(true, true, "- Logfile appended at: ")]
		public void AppendHeaderFollowsLogTypeAndFile(bool detailed, bool existing, string header)
		{
			if (existing)
				Run(true, "before");
			GameLog.GameLogType = detailed ? GameLog.GameLogTypes.LogfileDetailed : GameLog.GameLogTypes.Logfile;
			Run(true, "after");

			string[] lines = Read("game.log");
			// With an earlier run, its header and "before" take indexes 0 and 1. A detailed header
			// adds a dash line of the header's own length on each side, and the header ends with "
			// -". The count is the header lines plus "after".
			int at = existing ? 2 : 0;
			if (detailed)
			{
				Assert.Equal(new string('-', lines[at + 1].Length), lines[at]);
				Assert.Equal(lines[at], lines[at + 2]);
				Assert.EndsWith(" -", lines[at + 1]);
				at++;
			}
			Assert.StartsWith(header, lines[at]);
			Assert.Equal("after", lines[lines.Length - 1]);
			Assert.Equal(at + (detailed ? 3 : 2), lines.Length);
			Assert.False(File.Exists(Path.Combine(DataPath, "game (Backup).log")));
		}
	}
}
