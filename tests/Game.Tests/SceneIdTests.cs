/*
 * Checks that scene names map to their build indices, with -1 for an unknown name, and that the
 * scene count is six.
 */
using Xunit;

namespace Game.Tests
{
	public class SceneIdTests : TestHost
	{
		public SceneIdTests()
		{
			ResetStatics(typeof(SceneId));
		}

		[Theory]
		[InlineData("ConnectionTestScene", 0)]
		[InlineData("MainMenu", 3)]
		[InlineData("NoSuchScene", -1)]
		public void BuildIndexComesFromSceneData(string name, int id)
		{
			Assert.Equal(id, SceneId.GetIdForScene(name));
			Assert.Equal(6, SceneId.GetSceneCount());
		}
	}
}
