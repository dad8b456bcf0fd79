// Stand-in for UnityEngine.Application, RuntimePlatform and NetworkReachability (Unity engine API): paths, platform and reachability set by the host.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public sealed class Application
	{
		internal static RuntimePlatform s_Platform = RuntimePlatform.LinuxPlayer;
		internal static NetworkReachability s_Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;

		public static RuntimePlatform platform { get { return s_Platform; } }

		public static bool isMobilePlatform
		{
			get { return s_Platform == RuntimePlatform.Android || s_Platform == RuntimePlatform.IPhonePlayer; }
		}

		/// <summary>
		/// Unity's isEditor is true in any Editor; here only WindowsEditor counts.
		/// </summary>
		public static bool isEditor { get { return s_Platform == RuntimePlatform.WindowsEditor; } }

		public static NetworkReachability internetReachability { get { return s_Reachability; } }

		// The build output folder.
		public static string dataPath
		{
			// A Unity player returns its game data folder here, not the folder of the executable.
			get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); }
		}

		public static string streamingAssetsPath { get { return dataPath + "/StreamingAssets"; } }

		// UNITY_PERSISTENT_DATA_PATH, read on every access, else a folder in the user's local data.
		public static string persistentDataPath
		{
			get
			{
				// Unity derives this path itself and reads no environment variable for it.
				string path = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
				if (string.IsNullOrEmpty(path))
					path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "UnityStandIn", "Game");
				Directory.CreateDirectory(path);
				return path.TrimEnd('/', '\\');
			}
		}

		// The host sees it as EngineHost.QuitRequested.
		public static void Quit()
		{
			EngineHost.QuitRequested = true;
		}

		// Nothing is rendered: writes a blank (black) PNG of the screen size times superSize.
		public static void CaptureScreenshot(string filename, int superSize)
		{
			int scale = Math.Max(1, superSize);
			int width = Screen.width * scale;
			int height = Screen.height * scale;
			MemoryStream raw = new MemoryStream();
			using (ZLibStream z = new ZLibStream(raw, CompressionLevel.Fastest, true))
			{
				byte[] row = new byte[1 + width * 3];
				for (int y = 0; y < height; y++)
					z.Write(row, 0, row.Length);
			}
			byte[] header = new byte[13];
			WriteBigEndian(header, 0, (uint)width);
			WriteBigEndian(header, 4, (uint)height);
			header[8] = 8; // bits per channel
			header[9] = 2; // RGB
			using (FileStream file = File.Create(filename))
			{
				file.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
				WriteChunk(file, "IHDR", header);
				WriteChunk(file, "IDAT", raw.ToArray());
				WriteChunk(file, "IEND", new byte[0]);
			}
		}

		private static void WriteChunk(Stream s, string type, byte[] data)
		{
			byte[] buffer = new byte[12 + data.Length];
			WriteBigEndian(buffer, 0, (uint)data.Length);
			for (int i = 0; i < 4; i++)
				buffer[4 + i] = (byte)type[i];
			Array.Copy(data, 0, buffer, 8, data.Length);
			uint crc = 0xFFFFFFFF;
			for (int i = 4; i < 8 + data.Length; i++)
			{
				crc ^= buffer[i];
				for (int k = 0; k < 8; k++)
					crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
			}
			WriteBigEndian(buffer, 8 + data.Length, ~crc);
			s.Write(buffer, 0, buffer.Length);
		}

		private static void WriteBigEndian(byte[] b, int at, uint v)
		{
			b[at] = (byte)(v >> 24);
			b[at + 1] = (byte)(v >> 16);
			b[at + 2] = (byte)(v >> 8);
			b[at + 3] = (byte)v;
		}
	}

	public enum RuntimePlatform
	{
		WindowsEditor,
		WindowsPlayer,
		LinuxPlayer,
		Android,
		IPhonePlayer
	}

	public enum NetworkReachability
	{
		NotReachable,
		ReachableViaCarrierDataNetwork,
		ReachableViaLocalAreaNetwork
	}
}
