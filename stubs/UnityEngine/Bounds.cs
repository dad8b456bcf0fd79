// Stand-in for UnityEngine.Bounds (Unity engine API): an axis-aligned box given by centre and size.
using System;

namespace UnityEngine
{
	public struct Bounds
	{
		private Vector3 m_Center;
		private Vector3 m_Extents;

		public Bounds(Vector3 center, Vector3 size)
		{
			m_Center = center;
			m_Extents = size * 0.5f;
		}

		public Vector3 center { get { return m_Center; } set { m_Center = value; } }
		public Vector3 size { get { return m_Extents * 2f; } set { m_Extents = value * 0.5f; } }
		public Vector3 min { get { return m_Center - m_Extents; } }
		public Vector3 max { get { return m_Center + m_Extents; } }

		// True when the point is inside or on the box.
		public bool Contains(Vector3 point)
		{
			Vector3 lo = min, hi = max;
			return point.x >= lo.x && point.x <= hi.x
				&& point.y >= lo.y && point.y <= hi.y
				&& point.z >= lo.z && point.z <= hi.z;
		}

		// The point of the box nearest to the given point (the point itself when inside).
		public Vector3 ClosestPoint(Vector3 point)
		{
			Vector3 lo = min, hi = max;
			return new Vector3(Math.Clamp(point.x, lo.x, hi.x), Math.Clamp(point.y, lo.y, hi.y), Math.Clamp(point.z, lo.z, hi.z));
		}

		// True when the ray passes through the box, including when it starts inside.
		public bool IntersectRay(Ray ray)
		{
			float enter, exit;
			int axis;
			return Slab(min, max, ray.origin, ray.direction, out enter, out exit, out axis) && exit >= 0f;
		}

		public bool Intersects(Bounds other)
		{
			Vector3 lo = min, hi = max, olo = other.min, ohi = other.max;
			return lo.x <= ohi.x && hi.x >= olo.x
				&& lo.y <= ohi.y && hi.y >= olo.y
				&& lo.z <= ohi.z && hi.z >= olo.z;
		}

		// Grows the box to hold the point.
		public void Encapsulate(Vector3 point)
		{
			Vector3 lo = min, hi = max;
			lo = new Vector3(Math.Min(lo.x, point.x), Math.Min(lo.y, point.y), Math.Min(lo.z, point.z));
			hi = new Vector3(Math.Max(hi.x, point.x), Math.Max(hi.y, point.y), Math.Max(hi.z, point.z));
			m_Center = (lo + hi) * 0.5f;
			m_Extents = (hi - lo) * 0.5f;
		}

		// Line origin + t * dir against the box lo..hi: the parameters where it enters and leaves,
		// and the axis of the face it enters through (-1 when it starts inside on every axis).
		internal static bool Slab(Vector3 lo, Vector3 hi, Vector3 origin, Vector3 dir, out float enter, out float exit, out int axis)
		{
			enter = float.NegativeInfinity;
			exit = float.PositiveInfinity;
			axis = -1;
			for (int i = 0; i < 3; i++)
			{
				float o = i == 0 ? origin.x : i == 1 ? origin.y : origin.z;
				float d = i == 0 ? dir.x : i == 1 ? dir.y : dir.z;
				float a = i == 0 ? lo.x : i == 1 ? lo.y : lo.z;
				float b = i == 0 ? hi.x : i == 1 ? hi.y : hi.z;
				if (a > b)
				{
					float swap = a;
					a = b;
					b = swap;
				}
				if (Math.Abs(d) < 1e-12f)
				{
					if (o < a || o > b)
						return false;
					continue;
				}
				float t1 = (a - o) / d;
				float t2 = (b - o) / d;
				if (t1 > t2)
				{
					float swap = t1;
					t1 = t2;
					t2 = swap;
				}
				if (t1 > enter)
				{
					enter = t1;
					axis = i;
				}
				if (t2 < exit)
					exit = t2;
				if (enter > exit)
					return false;
			}
			return true;
		}
	}
}
