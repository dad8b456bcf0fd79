using System;
using System.Reflection;
using UnityEngine;
using Xunit;
namespace Game.Tests
{
	public class ZzScratchTests : TestHost
	{
		[Fact]
		public void Dump()
		{
			var w = new System.IO.StringWriter();
			foreach (Type t in new[] { typeof(ValueAchivement), typeof(BaseAchivement), typeof(DailyMission.DailyMissionScriptableObject), typeof(DailyRewardScriptableObject), typeof(TechScriptableObject), typeof(WeaponScriptableObject), typeof(LevelInfoScriptableObject), typeof(LevelReward) })
			{
				object o = ScriptableObject.CreateInstance(t);
				w.WriteLine("== " + t);
				foreach (FieldInfo f in t.GetFields(BindingFlags.Public | BindingFlags.Instance))
					w.WriteLine("  " + f.Name + " = " + (f.GetValue(o) ?? "null"));
			}
			foreach (Type t in new[] { typeof(AchivemenDispayData), typeof(AchivemenReward), typeof(DailyRewardContent), typeof(DailyMission.DailyReward), typeof(tactical.objects.weapons.RifleParts.RifleDesc), typeof(tactical.objects.weapons.RifleParts.LevelUpDesc) })
			{
				object o = Activator.CreateInstance(t);
				w.WriteLine("== " + t);
				foreach (FieldInfo f in t.GetFields(BindingFlags.Public | BindingFlags.Instance))
					w.WriteLine("  " + f.Name + " = " + (f.GetValue(o) ?? "null"));
			}
			System.IO.File.WriteAllText("/tmp/h/dump.txt", w.ToString());
		}
	}
}
