// Stand-in for UnityEngine.Collider (Unity engine API): base collider; its shape is its world bounds.
namespace UnityEngine
{
	public class Collider : Component
	{
		[SerializeField] private bool m_IsTrigger;

		public bool isTrigger { get { return m_IsTrigger; } set { m_IsTrigger = value; } }

		// World-space axis-aligned box around the collider (a point at the object's position here).
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

		// Casts the ray against this collider only; a ray that starts inside does not hit.
		public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			return RaycastShape(ray, maxDistance, ref hitInfo);
		}

		internal virtual bool RaycastShape(Ray ray, float maxDistance, ref RaycastHit hit)
		{
			Bounds b = bounds;
			float enter, exit;
			int axis;
			if (!Bounds.Slab(b.min, b.max, ray.origin, ray.direction, out enter, out exit, out axis) || axis < 0 || enter < 0f || enter > maxDistance)
				return false;
			Vector3 d = ray.direction;
			float along = axis == 0 ? d.x : axis == 1 ? d.y : d.z;
			float side = along > 0f ? -1f : 1f;
			hit.m_Collider = this;
			hit.m_Distance = enter;
			hit.m_Point = ray.GetPoint(enter);
			hit.m_Normal = new Vector3(axis == 0 ? side : 0f, axis == 1 ? side : 0f, axis == 2 ? side : 0f);
			return true;
		}
	}
}
