// Stand-in for Unity's UnityEngine.RaycastHit (engine not rebuilt): the plain data of a ray hit, filled in by the colliders' Raycast.
namespace UnityEngine
{
	public struct RaycastHit
	{
		public Vector3 point;
		public Vector3 normal;
		public float distance;
		public Collider collider;

		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}
}
