// Stand-in for UnityEngine.Rigidbody (Unity engine API): holds a velocity; no dynamics are simulated.
namespace UnityEngine
{
	public sealed class Rigidbody : Component
	{
		public Vector3 velocity { get; set; }
	}
}
