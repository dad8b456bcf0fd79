/*
 * Runs the whole program for a new player with the test data path. It checks that the program
 * exits with 0 at the main menu, having created cloud data and written the player's save file.
 */
using System.IO;
using tactical.persistentstorage;
using tactical.storeandaccount;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
	public class StartTests : TestHost
	{
		[Fact]
		public void NewPlayersFirstStartReachesTheMainMenuWithASaveFile()
		{
			ResetStatics(typeof(AccountManager), typeof(AccountTimer), typeof(StorageManager), typeof(CloudDataHandler), typeof(LocalDataHandler), typeof(MenuManager));

			Assert.Equal(0, Program.Main(new[] { DataPath }));

			Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
			Assert.NotNull(MenuManager.Instance);
			Assert.True(File.Exists(Path.Combine(DataPath, NPBinding.GameServices.LocalUser.Identifier + ".dat")));
			Assert.Contains("LoadSave: Create cloud data with timestamp", Log.ToString());
		}
	}
}
