// Stand-in for UnityEngine.BoxCollider (Unity engine API): a box collider, oriented with its transform.
namespace UnityEngine
{
	public sealed class BoxCollider : Collider
	{
		[SerializeField] private Vector3 m_Center = Vector3.zero;
		[SerializeField] private Vector3 m_Size = Vector3.one;

		// Box centre and size in the object's local space.
		public Vector3 center { get { return m_Center; } set { m_Center = value; } }
		public Vector3 size { get { return m_Size; } set { m_Size = value; } }

		public override Bounds bounds
		{
			get
			{
				Matrix4x4 m = transform.localToWorldMatrix;
				Vector3 half = m_Size * 0.5f;
				Bounds b = new Bounds(m.MultiplyPoint3x4(m_Center), Vector3.zero);
				for (int i = 0; i < 8; i++)
				{
					Vector3 corner = new Vector3((i & 1) == 0 ? -half.x : half.x, (i & 2) == 0 ? -half.y : half.y, (i & 4) == 0 ? -half.z : half.z);
					b.Encapsulate(m.MultiplyPoint3x4(m_Center + corner));
				}
				return b;
			}
		}

		internal override bool RaycastShape(Ray ray, float maxDistance, ref RaycastHit hit)
		{
			// In local space the box is axis-aligned; the local direction is left unnormalised so
			// the ray parameter stays the world distance.
			Matrix4x4 toLocal = transform.localToWorldMatrix.inverse;
			Vector3 origin = toLocal.MultiplyPoint3x4(ray.origin);
			Vector3 dir = toLocal.MultiplyVector(ray.direction);
			Vector3 half = m_Size * 0.5f;
			float enter, exit;
			int axis;
			if (!Bounds.Slab(m_Center - half, m_Center + half, origin, dir, out enter, out exit, out axis) || axis < 0 || enter < 0f || enter > maxDistance)
				return false;
			float along = axis == 0 ? dir.x : axis == 1 ? dir.y : dir.z;
			float side = along > 0f ? -1f : 1f;
			// A local face normal goes to world space by the inverse transpose: row "axis" of toLocal.
			Vector3 normal = axis == 0 ? new Vector3(toLocal.m00, toLocal.m01, toLocal.m02)
				: axis == 1 ? new Vector3(toLocal.m10, toLocal.m11, toLocal.m12)
				: new Vector3(toLocal.m20, toLocal.m21, toLocal.m22);
			hit.m_Collider = this;
			hit.m_Distance = enter;
			hit.m_Point = ray.GetPoint(enter);
			hit.m_Normal = normal.normalized * side;
			return true;
		}
	}
}
