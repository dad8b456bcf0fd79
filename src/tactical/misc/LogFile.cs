/*
 * Writes a text log through one static StreamWriter under the persistent data path. CreateFile
 * backs up and overwrites an existing file, while AppendFile adds to it; either one opens the
 * writer and writes a timestamped header. While the writer is open, further open calls return true
 * without touching any file. WriteLine is ignored until an open succeeds, and CloseFile releases
 * the writer so another file can be opened.
 */
using System;
using System.IO;
using tactical.gamelog;
using UnityEngine;

namespace tactical.misc {
	public class LogFile {
		private static bool initialized = false;
		private static StreamWriter streamWriter = null;

		public static bool CreateFile( string fileNameAndPath ) {
			if ( initialized ) {
				return true;
			}

			fileNameAndPath = Application.persistentDataPath + "/" + fileNameAndPath;

			if ( File.Exists( fileNameAndPath ) ) {
				string fileBackupName = fileNameAndPath;
				// Inserts before the last four characters, so log.txt becomes log (Backup).txt. A
				// name shorter than four characters throws here, outside the try.
				fileBackupName = fileBackupName.Insert( fileBackupName.Length - 4, " (Backup)" );
				if ( File.Exists( fileBackupName ) ) {
					File.Delete( fileBackupName );
				}
				File.Copy( fileNameAndPath, fileBackupName );
			}

			try {
				streamWriter = File.CreateText( fileNameAndPath );
			}
			catch ( Exception e ) {
				Debug.Log( e.ToString() );
				return false;
			}


			initialized = true;

			string headerLine = string.Empty;
			// The detailed log type frames the header between dash lines of the same length; other
			// types write a single line.
			if ( GameLog.GameLogType == GameLog.GameLogTypes.LogfileDetailed ) {
				headerLine = "- Logfile created at: " + DateTime.Now + " -";
				streamWriter.WriteLine( new string( '-', headerLine.Length ) );
				streamWriter.WriteLine( headerLine );
				streamWriter.WriteLine( new string( '-', headerLine.Length ) );
			}
			else {
				headerLine = "Logfile created at " + DateTime.Now;
				streamWriter.WriteLine( headerLine );
			}

			return true;
		}

		public static bool AppendFile( string fileNameAndPath ) {
			if ( initialized ) {
				return true;
			}

			fileNameAndPath = Application.persistentDataPath + "/" + fileNameAndPath;

			// Checked before AppendText creates the file, to choose between the "created" and
			// "appended" header.
			bool newFile = !File.Exists( fileNameAndPath );

			try {
				streamWriter = File.AppendText( fileNameAndPath );
			}
			catch ( Exception e ) {
				Debug.Log( e.ToString() );
				return false;
			}

			initialized = true;
			string headerLine = string.Empty;

			if ( newFile ) {
				if ( GameLog.GameLogType == GameLog.GameLogTypes.LogfileDetailed ) {
					headerLine = "- Logfile created at: " + DateTime.Now + " -";
					streamWriter.WriteLine( new string( '-', headerLine.Length ) );
					streamWriter.WriteLine( headerLine );
					streamWriter.WriteLine( new string( '-', headerLine.Length ) );
				}
				else {
					headerLine = "Logfile created at " + DateTime.Now;
					streamWriter.WriteLine( headerLine );
				}
			}
			else {
				if ( GameLog.GameLogType == GameLog.GameLogTypes.LogfileDetailed ) {
					headerLine = "- Logfile appended at: " + DateTime.Now + " -";
					streamWriter.WriteLine( new string( '-', headerLine.Length ) );
					streamWriter.WriteLine( headerLine );
					streamWriter.WriteLine( new string( '-', headerLine.Length ) );
				}
				else {
					headerLine = "Logfile appended at " + DateTime.Now;
					streamWriter.WriteLine( headerLine );
				}
			}

			return true;
		}

		public static void CloseFile() {
			if ( !initialized ) {
				return;
			}

			streamWriter.Flush();
			streamWriter.Close();
			initialized = false;
		}

		public static void WriteLine( string text ) {
			if ( !initialized ) {
				return;
			}

			// Each line is flushed at once, so the file stays current even if CloseFile is never
			// reached.
			streamWriter.WriteLine( text );
			streamWriter.Flush();
		}
	}
}
