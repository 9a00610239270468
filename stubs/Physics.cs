// Stand-in for the Unity engine's physics, which is not here: axis-aligned box colliders around
// their objects, the ray cast, and a rigidbody that only keeps its constraints. It is not Unity.
using System;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = new Vector3 (1, 1, 1);

		Vector3 Min => transform.position + center - size * 0.5f;
		Vector3 Max => transform.position + center + size * 0.5f;

		internal bool Overlaps (BoxCollider other)
		{
			return Enumerable.Range (0, 3).All (i => Min [i] < other.Max [i] && other.Min [i] < Max [i]);
		}

		internal bool Holds (Vector3 point)
		{
			return Enumerable.Range (0, 3).All (i => Min [i] <= point [i] && point [i] <= Max [i]);
		}

		/// <summary>Where the ray first enters the box, or infinity if it misses.</summary>
		internal float Distance (Vector3 origin, Vector3 direction)
		{
			float near = 0, far = float.PositiveInfinity;
			for (int i = 0; i < 3; i++)
			{
				if (direction [i] == 0)
				{
					if (origin [i] < Min [i] || origin [i] > Max [i])
					{
						return float.PositiveInfinity;
					}
					continue;
				}
				float t1 = (Min [i] - origin [i]) / direction [i], t2 = (Max [i] - origin [i]) / direction [i];
				near = Math.Max (near, Math.Min (t1, t2));
				far = Math.Min (far, Math.Max (t1, t2));
			}
			return near <= far ? near : float.PositiveInfinity;
		}
	}

	public struct RaycastHit
	{
		public Collider collider;
	}

	public static class Physics
	{
		/// <summary>The nearest enabled collider of an active object that the ray meets within maxDistance, not one that holds the origin.</summary>
		public static bool Raycast (Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit ();
			float nearest = maxDistance;
			foreach (var box in Engine.Active<BoxCollider> ().Where (c => c.enabled && !c.Holds (origin)))
			{
				float distance = box.Distance (origin, direction.normalized);
				if (distance <= nearest)
				{
					nearest = distance;
					hitInfo.collider = box;
				}
			}
			return hitInfo.collider != null;
		}
	}

	public enum RigidbodyConstraints
	{
		None,
		FreezeAll
	}

	public class Rigidbody : Component
	{
		public RigidbodyConstraints constraints;
	}
}
