// Stand-in for UnityEngine.Camera (Unity engine API): a perspective camera looking along its transform's forward; renders nothing.
namespace UnityEngine
{
	public sealed class Camera : Behaviour
	{
		private const float nearClipPlane = 0.3f;

		[SerializeField] private float m_FieldOfView = 60f;
		[SerializeField] private DepthTextureMode m_DepthTextureMode;

		// The enabled camera on an active object tagged "MainCamera", else null.
		public static Camera main
		{
			get
			{
				foreach (Camera camera in FindObjectsOfType<Camera>())
				{
					if (camera.enabled && camera.gameObject.tag == "MainCamera")
						return camera;
				}
				return null;
			}
		}

		// Vertical field of view in degrees.
		public float fieldOfView { get { return m_FieldOfView; } set { m_FieldOfView = value; } }

		// Width over height of the screen.
		public float aspect { get { return (float)Screen.width / Screen.height; } }

		public DepthTextureMode depthTextureMode { get { return m_DepthTextureMode; } set { m_DepthTextureMode = value; } }

		// Ray from the near plane through the screen point (pixels, origin bottom left).
		public Ray ScreenPointToRay(Vector3 pos)
		{
			float tanHalf = Mathf.Tan(m_FieldOfView * 0.5f * Mathf.Deg2Rad);
			float vx = pos.x / Screen.width * 2f - 1f;
			float vy = pos.y / Screen.height * 2f - 1f;
			Vector3 dir = transform.rotation * new Vector3(vx * tanHalf * aspect, vy * tanHalf, 1f);
			return new Ray(transform.position + dir * nearClipPlane, dir);
		}

		// x and y 0..1 across the view (bottom left 0,0), z the distance in front of the camera.
		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float tanHalf = Mathf.Tan(m_FieldOfView * 0.5f * Mathf.Deg2Rad);
			float x = local.x / (local.z * tanHalf * aspect);
			float y = local.y / (local.z * tanHalf);
			return new Vector3(x * 0.5f + 0.5f, y * 0.5f + 0.5f, local.z);
		}
	}

	[System.Flags]
	public enum DepthTextureMode
	{
		None = 0,
		DepthNormals = 2,
	}
}
