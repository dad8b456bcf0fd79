// Stand-in for UnityStandardAssets.CrossPlatformInput.Joystick (Unity Standard Assets): the on-screen joystick, only looked up by the game.
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
	public class Joystick : MonoBehaviour
	{
	}
}
