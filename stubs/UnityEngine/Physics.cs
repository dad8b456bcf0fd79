// Stand-in for UnityEngine.Physics (Unity engine API): raycasts against active colliders and trigger entry messages; no dynamics.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Physics
	{
		// Every layer except "Ignore Raycast".
		private const int DefaultRaycastLayers = ~(1 << 2);

		// Collider pairs that overlapped (with at least one trigger) at the last ProcessTriggers.
		private static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
		{
			return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, DefaultRaycastLayers);
		}

		// The nearest hit among colliders on active objects whose layer is in layerMask.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit();
			bool found = false;
			foreach (Collider collider in Object.FindObjectsOfType<Collider>())
			{
				if ((layerMask & (1 << collider.gameObject.layer)) == 0)
					continue;
				RaycastHit hit = new RaycastHit();
				if (collider.RaycastShape(ray, maxDistance, ref hit) && (!found || hit.m_Distance < hitInfo.m_Distance))
				{
					hitInfo = hit;
					found = true;
				}
			}
			return found;
		}

		// Called by EngineHost once per frame: sends OnTriggerEnter(Collider other) to the
		// MonoBehaviours of both objects when a collider's bounds first overlap a trigger's.
		internal static void ProcessTriggers()
		{
			Collider[] colliders = Object.FindObjectsOfType<Collider>();
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			List<(Collider, Collider)> entered = new List<(Collider, Collider)>();
			for (int i = 0; i < colliders.Length; i++)
			{
				for (int j = i + 1; j < colliders.Length; j++)
				{
					Collider a = colliders[i];
					Collider b = colliders[j];
					if (!a.isTrigger && !b.isTrigger)
						continue;
					if (ReferenceEquals(a.gameObject, b.gameObject))
						continue;
					if (!a.bounds.Intersects(b.bounds))
						continue;
					now.Add((a, b));
					if (!touching.Contains((a, b)) && !touching.Contains((b, a)))
						entered.Add((a, b));
				}
			}
			touching = now;
			foreach ((Collider a, Collider b) in entered)
			{
				SendTriggerEnter(a, b);
				SendTriggerEnter(b, a);
			}
		}

		private static void SendTriggerEnter(Collider receiver, Collider other)
		{
			foreach (MonoBehaviour behaviour in receiver.GetComponents<MonoBehaviour>())
			{
				for (Type type = behaviour.GetType(); type != null && type != typeof(MonoBehaviour); type = type.BaseType)
				{
					MethodInfo method = type.GetMethod("OnTriggerEnter", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, new[] { typeof(Collider) }, null);
					if (method == null)
						continue;
					try
					{
						method.Invoke(behaviour, new object[] { other });
					}
					catch (TargetInvocationException e)
					{
						Debug.LogError(e.InnerException);
					}
					break;
				}
			}
		}
	}
}
