/*
 * Table test for GetRatio. For each screen size and tier flag it builds a main camera and an
 * inactive ChestEffect with three particle children at local scale 2, and puts them into
 * GetRatio's private fields. It then activates the effect, steps once and checks the children's
 * scales.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class GetRatioTests : TestHost
	{
		// The three effects start at scale 2, so a screen below every band leaves them there.
		[Theory]
		[InlineData(1920, 1080, false, 1f, 1f, 1f, 1f, 1f, 1f)]
		[InlineData(1920, 1080, true, 1f, 1f, 0.42f, 1f, 0.42f, 1f)]
		[InlineData(1920, 1200, false, 0.911f, 1f, 0.95f, 1.055f, 1f, 1f)]
		[InlineData(1024, 768, false, 0.776f, 1f, 0.866f, 1.16f, 1f, 1f)]
		[InlineData(1024, 768, true, 0.776f, 1f, 0.36f, 1.16f, 0.42f, 1f)]
		[InlineData(1280, 1024, false, 2f, 2f, 2f, 2f, 2f, 2f)]
		public void EffectsScaleByAspectBand(int width, int height, bool tier5, float mx, float my, float mz, float sx, float sy, float sz)
		{
			EngineHost.SetScreen(width, height);
			new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
			GameObject go = new GameObject("ChestEffect");
			// Inactive until its fields are set, so GetRatio has them when it starts.
			go.SetActive(false);
			GetRatio ratio = go.AddComponent<GetRatio>();
			ParticleSystem[] systems = new ParticleSystem[3];
			string[] fields = { "particleMain", "particleSparks", "particleSquare" };
			for (int i = 0; i < 3; i++)
			{
				GameObject child = new GameObject(fields[i]);
				child.transform.SetParent(go.transform);
				child.transform.localScale = new Vector3(2f, 2f, 2f);
				systems[i] = child.AddComponent<ParticleSystem>();
				EngineHost.SetField(ratio, fields[i], systems[i]);
			}
			EngineHost.SetField(ratio, "isTier5", tier5);
			go.SetActive(true);

			EngineHost.Step();

			// Assert.Equal compares the Vector3 fields exactly, so the scales must equal these
			// float literals exactly.
			Assert.Equal(new Vector3(mx, my, mz), systems[0].transform.localScale);
			Assert.Equal(new Vector3(sx, sy, sz), systems[1].transform.localScale);
			Assert.Equal(new Vector3(mx, my, mz), systems[2].transform.localScale);
		}
	}
}
