// Stand-in for Unity's Collider, BoxCollider, MeshCollider and Rigidbody (engine not rebuilt): no simulation; BoxCollider.Raycast is computed for real.
namespace UnityEngine
{
	public class Collider : Component
	{
		[SerializeField] bool _enabled = true;

		public bool enabled { get { return _enabled; } set { _enabled = value; } }

		public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			return _enabled && gameObject.activeInHierarchy && RaycastLocal(ray, ref hitInfo, maxDistance);
		}

		internal virtual bool RaycastLocal(Ray ray, ref RaycastHit hit, float maxDistance)
		{
			return false;
		}
	}

	public class BoxCollider : Collider
	{
		[SerializeField] Vector3 _center;
		[SerializeField] Vector3 _size = new Vector3(1, 1, 1);

		public Vector3 center { get { return _center; } set { _center = value; } }
		public Vector3 size { get { return _size; } set { _size = value; } }

		// Slab test in the collider's local space (its transform's position, rotation and scale).
		internal override bool RaycastLocal(Ray ray, ref RaycastHit hit, float maxDistance)
		{
			Transform t = transform;
			Vector3 o = t.InverseTransformPoint(ray.origin);
			Vector3 d = t.InverseTransformPoint(ray.origin + ray.direction) - o;
			Vector3 min = _center - _size * 0.5f, max = _center + _size * 0.5f;
			float tNear = float.NegativeInfinity, tFar = float.PositiveInfinity;
			int axis = -1;
			for (int i = 0; i < 3; i++)
			{
				if (Mathf.Abs(d[i]) < 1e-12f)
				{
					if (o[i] < min[i] || o[i] > max[i])
					{
						return false;
					}
					continue;
				}
				float a = (min[i] - o[i]) / d[i], b = (max[i] - o[i]) / d[i];
				if (a > b)
				{
					float s = a;
					a = b;
					b = s;
				}
				if (a > tNear)
				{
					tNear = a;
					axis = i;
				}
				tFar = Mathf.Min(tFar, b);
				if (tNear > tFar)
				{
					return false;
				}
			}
			// A ray starting inside the box does not hit it (as in Unity).
			if (tNear < 0 || axis < 0)
			{
				return false;
			}
			Vector3 local = o + d * tNear;
			Vector3 point = t.TransformPoint(local);
			float dist = Vector3.Distance(ray.origin, point);
			if (dist > maxDistance)
			{
				return false;
			}
			Vector3 n = Vector3.zero;
			n[axis] = d[axis] > 0 ? -1f : 1f;
			hit.point = point;
			hit.distance = dist;
			hit.normal = t.TransformDirection(n).normalized;
			hit.collider = this;
			return true;
		}
	}

	public class MeshCollider : Collider
	{
		[SerializeField] bool _convex;

		public bool convex { get { return _convex; } set { _convex = value; } }
	}

	public class Rigidbody : Component
	{
		[SerializeField] float _mass = 1f;
		[SerializeField] bool _useGravity = true;

		public float mass { get { return _mass; } set { _mass = value; } }
		public bool useGravity { get { return _useGravity; } set { _useGravity = value; } }
		public Vector3 velocity { get; set; }

		// No physics step runs: a force only changes the kept velocity as an impulse would.
		public void AddForce(Vector3 force)
		{
			velocity += _mass > 0 ? force / _mass : force;
		}
	}
}
