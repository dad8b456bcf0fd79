/*
 * GetFieldInfo must return the FieldInfo named in a member-access lambda, and that FieldInfo must
 * write the field on a live ScriptableObject.
 */
using System.Reflection;
using tactical.utility;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class ReflectionTests : TestHost
	{
		[Fact]
		public void GetFieldInfoGivesTheFieldOfTheExpression()
		{
			FieldInfo field = Reflection.GetFieldInfo((ValueAchivement a) => a.value);
			ValueAchivement achievement = ScriptableObject.CreateInstance<ValueAchivement>();
			field.SetValue(achievement, 25);

			Assert.Equal("value", field.Name);
			Assert.Equal(25, achievement.value);
		}
	}
}
