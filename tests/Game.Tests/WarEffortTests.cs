/*
 * Tests the war-effort weekly mission client in the main menu against a ScoreServer run in-process
 * on loopback, and the client's framing of incoming packets. The live tests start the server with
 * a kill target, build the menu and network objects, and step frames with short real-time sleeps
 * until the week info reaches the mission text. Scores sent after that decide between the won and
 * lost pop-ups. The other tests pass hand-built byte frames straight to the packet handler. They
 * check that several packets in one read, one frame split over two reads, and a zero or negative
 * length are each handled. Dispose tears down the engine objects before stopping any server still
 * running.
 */
using System;
using System.Reflection;
using System.Threading;
using tactical.gamemode;
using tactical.menu;
using UnityEngine;
using UnityEngine.UI;
using WarEffortServer;
using Xunit;

namespace Game.Tests
{
	// The weekly score client against the score-server stand-in on loopback, on a free port.
	public class WarEffortTests : TestHost, IDisposable
	{
		private ScoreServer server;
		private NetworkManager network;
		private Text missionText;
		private Menu won, lose;

		public WarEffortTests()
		{
			ResetStatics(typeof(MenuManager), typeof(ClientHandelData), typeof(WeeklyMissionManager));
		}

		public new void Dispose()
		{
			base.Dispose(); // destroys NetworkManager, which closes the socket
			// Tests that already stopped the server set it to null, so it isn't stopped twice.
			server?.Stop();
		}

		private static T Child<T>(GameObject parent, string name) where T : Component
		{
			GameObject go = new GameObject(name);
			go.transform.SetParent(parent.transform);
			return go.AddComponent<T>();
		}

		// The main menu with the start menu up, the weekly mission panel and the network object.
		private void BuildMainMenu()
		{
			GameObject menus = new GameObject("MenuManager");
			menus.SetActive(false);
			MenuManager menuManager = menus.AddComponent<MenuManager>();
			EngineHost.SetField(menuManager, "startMenu", Child<Menu>(menus, "StartMenu"));
			EngineHost.SetField(menuManager, "weeklyMissionWonPopUp", won = Child<Menu>(menus, "WonPopUp"));
			EngineHost.SetField(menuManager, "weeklyMissionLosePopUp", lose = Child<Menu>(menus, "LosePopUp"));
			menus.SetActive(true);

			GameObject weekly = new GameObject("WeeklyMissionManager");
			weekly.SetActive(false);
			EngineHost.SetField(weekly.AddComponent<WeeklyMissionManager>(), "missionText", missionText = Child<Text>(weekly, "MissionText"));
			weekly.SetActive(true);

			GameObject net = new GameObject("NetworkManager");
			net.SetActive(false);
			network = net.AddComponent<NetworkManager>();
			net.AddComponent<ClientHandelData>();
			net.SetActive(true);
		}

		// Steps frames until the condition holds; the socket needs real time, so each frame waits a little.
		private static bool StepUntil(Func<bool> done)
		{
			// At most 500 frames of about 10 ms each, roughly five seconds; the caller asserts the
			// returned result.
			for (int i = 0; i < 500 && !done(); i++)
			{
				EngineHost.Step();
				Thread.Sleep(10);
			}
			return done();
		}

		private ClientTCP Client()
		{
			return (ClientTCP)typeof(NetworkManager).GetField("clientTCP", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(network);
		}

		private void StartServerAndMenu(long target)
		{
			server = new ScoreServer(WarEffortPort, target);
			server.Start();
			BuildMainMenu();
			// The mission text filling in shows that the week info has arrived from the server.
			Assert.True(StepUntil(() => !string.IsNullOrEmpty(missionText.text)));
		}

		[Fact]
		public void WeekInfoArrivesScoresCountAndStoppingTheServerClosesTheConnection()
		{
			int week = ScoreServer.CurrentWeek();
			StartServerAndMenu(10);

			Assert.Contains("Welcome to the war effort score server", Log.ToString());
			Assert.Equal("War effort, week " + week + ": 0 of 10 enemies killed.", missionText.text);
			Assert.Equal(week, GamePlayerStats.WarEffortWeekCurrent);
			// With no earlier week stored, no result is asked for on connecting.
			Assert.DoesNotContain("Asking WarEffort", Log.ToString());

			// Six plus four kills meet the target of 10, so the result asked for this week is a
			// win.
			Client().SendScoreToServer(6);
			Client().SendScoreToServer(4);
			network.GetIfWeeklyMissionWasSuccssesOrNot(week);
			Assert.True(StepUntil(() => won.IsOpen || lose.IsOpen));
			Assert.True(won.IsOpen);
			Assert.False(lose.IsOpen);

			// Clearing the field keeps Dispose from stopping the server again.
			server.Stop();
			server = null;
			Assert.True(StepUntil(() => Log.ToString().Contains("Connection to WarEffort Score server closed.")));
			Assert.False(Client().connected);
		}

		// Stored week one behind the server's: the result of the played week is asked for.
		[Theory]
		[InlineData(-1, -1, 5, "LOSE")]
		[InlineData(-1, -1, 0, "WON")]
		[InlineData(0, -1, 5, "")]
		[InlineData(-1, null, 5, "")]
		public void NewWeekAsksForThePlayedWeeksResult(int storedOffset, int? playedOffset, long target, string popUp)
		{
			int week = ScoreServer.CurrentWeek();
			GamePlayerStats.WarEffortWeekCurrent = week + storedOffset;
			// A null played offset stands for no played week, stored as -1.
			GamePlayerStats.WarEffortWeekPlayed = playedOffset.HasValue ? week + playedOffset.Value : -1;
			StartServerAndMenu(target);

			Assert.Equal(week, GamePlayerStats.WarEffortWeekCurrent);
			// The result is asked for only when the stored week is behind the server's and the
			// played week is the one before the current one. With no kills sent, a target of 5
			// gives a loss and a target of 0 a win.
			bool asked = Log.ToString().Contains("Asking WarEffort Score server for the result of week " + (week - 1));
			Assert.Equal(popUp != "", asked);
			if (asked)
				Assert.True(StepUntil(() => won.IsOpen || lose.IsOpen));
			Assert.Equal(popUp == "WON", won.IsOpen);
			Assert.Equal(popUp == "LOSE", lose.IsOpen);
		}

		/// <summary>
		/// Builds a raw read as the client receives it. Each packet is a long length prefix
		/// followed by a long packet id and a string. A bare long argument is written on its own as
		/// a length prefix with no packet, to make malformed frames.
		/// </summary>
		private static byte[] Frame(params object[] parts)
		{
			ByteBuffer buffer = new ByteBuffer();
			for (int i = 0; i < parts.Length; i++)
			{
				if (parts[i] is long length)
				{
					buffer.WriteLong(length);
					continue;
				}
				ByteBuffer packet = new ByteBuffer();
				packet.WriteLong((long)(ServerPackets)parts[i]);
				packet.WriteString((string)parts[++i]);
				// The prefix counts only the packet's bytes, not its own eight.
				buffer.WriteLong(packet.Count());
				buffer.WriteBytes(packet.ToArray());
			}
			return buffer.ToArray();
		}

		[Fact]
		public void TwoMessagesInOneReadAreBothHandled()
		{
			BuildMainMenu();
			// Both packets arrive in one call and each is dispatched: the greeting is logged and
			// the week info is read as killed, target and week, here 3 of 9 in week 42.
			ClientHandelData.HandelData(Frame(ServerPackets.SConnected, "hello", ServerPackets.SGetWeekInfo, "3,9,42"));

			Assert.Contains("hello", Log.ToString());
			Assert.Equal("War effort, week 42: 3 of 9 enemies killed.", missionText.text);
			Assert.Equal(9, WeeklyMissionManager.instance.TargetKilled);
		}

		[Fact]
		public void AMessageSplitOverTwoReadsIsHandledWhole()
		{
			BuildMainMenu();
			byte[] frame = Frame(ServerPackets.SConnected, "hello", ServerPackets.SGetWeekInfo, "3,9,42");
			// Cutting at byte 30 spreads the frame over two calls, and both packets must still be
			// handled whole.
			ClientHandelData.HandelData(frame[..30]);
			ClientHandelData.HandelData(frame[30..]);

			Assert.Contains("hello", Log.ToString());
			Assert.Equal("War effort, week 42: 3 of 9 enemies killed.", missionText.text);
		}

		[Theory]
		[InlineData(0L)]
		[InlineData(-8L)]
		public void ZeroOrNegativeLengthDropsTheRestOfTheRead(long badLength)
		{
			BuildMainMenu();
			// A bad length at the start drops everything after it in that read, including the
			// greeting.
			ClientHandelData.HandelData(Frame(badLength, ServerPackets.SConnected, "dropped greeting"));
			// Here a good packet comes first and is handled, and the bad length after it drops the
			// week info, leaving the mission text empty; the earlier bad read left nothing that
			// blocks this one.
			ClientHandelData.HandelData(Frame(ServerPackets.SConnected, "first greeting", badLength, ServerPackets.SGetWeekInfo, "3,9,42"));

			Assert.DoesNotContain("dropped greeting", Log.ToString());
			Assert.Contains("first greeting", Log.ToString());
			Assert.Equal("", missionText.text);
		}
	}
}
