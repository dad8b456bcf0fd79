// Stand-in for the war-effort score server (the game's own server, not rebuilt): a loopback TCP server speaking the game's framing that keeps each week's kills in memory.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace WarEffortServer
{
	// Packet ids as the game's ServerPackets / ClientPackets number them.
	public enum ServerPacket : long
	{
		SConnected = 1,
		SGetWeekInfo = 2,
		SGetWeekResults = 3,
		SClientDisconnect = 4,
	}

	public enum ClientPacket : long
	{
		CScore = 1,
		CGetWeekResults = 2,
	}

	// Every message is an 8-byte little-endian length, then that many bytes of packet: an 8-byte
	// packet id and a string (4-byte length, then UTF-8), as the game's ByteBuffer writes them.
	public class ScoreServer
	{
		public const int DefaultPort = 5555;
		public const long DefaultTarget = 1000;

		private readonly int port;
		private readonly long target;
		private readonly Dictionary<int, long> killsPerWeek = new Dictionary<int, long>();
		private readonly List<TcpClient> clients = new List<TcpClient>();
		private TcpListener listener;

		public ScoreServer(int port = DefaultPort, long target = DefaultTarget)
		{
			this.port = port;
			this.target = target;
		}

		// The ISO week number of today.
		public static int CurrentWeek()
		{
			return ISOWeek.GetWeekOfYear(DateTime.Now);
		}

		public void Start()
		{
			listener = new TcpListener(IPAddress.Loopback, port);
			listener.Start();
			Console.WriteLine("War effort server listening on 127.0.0.1:" + port + ", week " + CurrentWeek() + ", target " + target);
			Task.Run(AcceptLoop);
		}

		// Tells every client the server is going away, then closes everything.
		public void Stop()
		{
			listener.Stop();
			lock (clients)
			{
				foreach (TcpClient client in clients)
				{
					try
					{
						Send(client.GetStream(), ServerPacket.SClientDisconnect, "Server shutting down");
						client.Close();
					}
					catch (IOException)
					{
					}
					catch (ObjectDisposedException)
					{
					}
				}
				clients.Clear();
			}
			Console.WriteLine("War effort server stopped");
		}

		private async Task AcceptLoop()
		{
			while (true)
			{
				TcpClient client;
				try
				{
					client = await listener.AcceptTcpClientAsync();
				}
				catch (Exception e) when (e is SocketException || e is ObjectDisposedException)
				{
					return;
				}
				lock (clients)
				{
					clients.Add(client);
				}
				_ = Task.Run(() => Serve(client));
			}
		}

		private void Serve(TcpClient client)
		{
			string who = client.Client.RemoteEndPoint.ToString();
			Console.WriteLine("Client connected: " + who);
			try
			{
				NetworkStream stream = client.GetStream();
				Send(stream, ServerPacket.SConnected, "Welcome to the war effort score server");
				Send(stream, ServerPacket.SGetWeekInfo, WeekInfo(CurrentWeek()));
				byte[] lengthBytes = new byte[8];
				while (true)
				{
					stream.ReadExactly(lengthBytes);
					long length = BitConverter.ToInt64(lengthBytes, 0);
					if (length < 8)
					{
						Console.WriteLine("Bad message length " + length + " from " + who);
						break;
					}
					byte[] packet = new byte[length];
					stream.ReadExactly(packet);
					Handle(stream, who, packet);
				}
			}
			catch (Exception e) when (e is IOException || e is ObjectDisposedException || e is EndOfStreamException)
			{
			}
			lock (clients)
			{
				clients.Remove(client);
			}
			client.Close();
			Console.WriteLine("Client disconnected: " + who);
		}

		private void Handle(NetworkStream stream, string who, byte[] packet)
		{
			long id = BitConverter.ToInt64(packet, 0);
			string text = packet.Length >= 12 ? Encoding.UTF8.GetString(packet, 12, BitConverter.ToInt32(packet, 8)) : "";
			int value;
			int.TryParse(text, out value);
			switch ((ClientPacket)id)
			{
				case ClientPacket.CScore:
					int week = CurrentWeek();
					long kills;
					lock (killsPerWeek)
					{
						killsPerWeek.TryGetValue(week, out kills);
						kills += value;
						killsPerWeek[week] = kills;
					}
					Console.WriteLine("Score " + value + " from " + who + ": week " + week + " now at " + kills + "/" + target);
					break;
				case ClientPacket.CGetWeekResults:
					bool won = Kills(value) >= target;
					Console.WriteLine("Result of week " + value + " asked by " + who + ": " + (won ? "target met" : "target missed"));
					Send(stream, ServerPacket.SGetWeekResults, won ? "true" : "false");
					break;
				default:
					Console.WriteLine("Unknown packet " + id + " from " + who);
					break;
			}
		}

		private string WeekInfo(int week)
		{
			return Kills(week) + "," + target + "," + week;
		}

		private long Kills(int week)
		{
			lock (killsPerWeek)
			{
				long kills;
				killsPerWeek.TryGetValue(week, out kills);
				return kills;
			}
		}

		private static void Send(NetworkStream stream, ServerPacket id, string text)
		{
			byte[] textBytes = Encoding.UTF8.GetBytes(text);
			byte[] message = new byte[8 + 8 + 4 + textBytes.Length];
			BitConverter.GetBytes((long)(message.Length - 8)).CopyTo(message, 0);
			BitConverter.GetBytes((long)id).CopyTo(message, 8);
			BitConverter.GetBytes(textBytes.Length).CopyTo(message, 16);
			textBytes.CopyTo(message, 20);
			lock (stream)
			{
				stream.Write(message, 0, message.Length);
			}
		}
	}

	public static class Program
	{
		// Usage: WarEffortServer [--port N] [--target N]
		public static int Main(string[] args)
		{
			int port = ScoreServer.DefaultPort;
			long target = ScoreServer.DefaultTarget;
			for (int i = 0; i + 1 < args.Length; i += 2)
			{
				if (args[i] == "--port")
				{
					port = int.Parse(args[i + 1]);
				}
				else if (args[i] == "--target")
				{
					target = long.Parse(args[i + 1]);
				}
			}

			ScoreServer server = new ScoreServer(port, target);
			server.Start();
			using (ManualResetEventSlim stop = new ManualResetEventSlim())
			{
				Console.CancelKeyPress += (sender, e) => {
					e.Cancel = true;
					stop.Set();
				};
				Console.WriteLine("Press Ctrl+C to stop");
				stop.Wait();
			}
			server.Stop();
			return 0;
		}
	}
}
