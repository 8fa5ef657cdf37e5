// Stand-in for Unity's UnityEngine.Transform (engine not rebuilt): hierarchy and local/world position, rotation and scale.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Holds a parent link, a child list and local position, rotation and scale, and composes world
	/// values up the parent chain on each read. SetParent keeps scene root lists in step and
	/// reports live-state changes to the engine.
	/// </summary>
	public enum Space
	{
		World = 0,
		Self = 1
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform m_parent;
		internal readonly List<Transform> m_children = new List<Transform>();
		Vector3 m_pos;
		Quaternion m_rot = Quaternion.identity;
		Vector3 m_scale = Vector3.one;

		internal Transform()
		{
		}

		public bool hasChanged { get; set; }

		public Vector3 localPosition
		{
			get { return m_pos; }
			set { m_pos = value; hasChanged = true; }
		}

		public Quaternion localRotation
		{
			get { return m_rot; }
			set { m_rot = value; hasChanged = true; }
		}

		public Vector3 localScale
		{
			get { return m_scale; }
			set { m_scale = value; hasChanged = true; }
		}

		public Vector3 position
		{
			get { return m_parent == null ? m_pos : m_parent.TransformPoint(m_pos); }
			set { localPosition = m_parent == null ? value : m_parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return m_parent == null ? m_rot : m_parent.rotation * m_rot; }
			set { localRotation = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public Vector3 localEulerAngles
		{
			get { return m_rot.eulerAngles; }
			set { localRotation = Quaternion.Euler(value); }
		}

		public Vector3 lossyScale
		{
			get { return m_parent == null ? m_scale : Vector3.Scale(m_parent.lossyScale, m_scale); }
		}

		public Vector3 forward
		{
			get { return rotation * Vector3.forward; }
			set { rotation = Quaternion.LookRotation(value); }
		}

		public Vector3 right
		{
			get { return rotation * Vector3.right; }
			set { rotation = Quaternion.FromToRotation(Vector3.right, value); }
		}

		public Vector3 up
		{
			get { return rotation * Vector3.up; }
			set { rotation = Quaternion.FromToRotation(Vector3.up, value); }
		}

		public Matrix4x4 localToWorldMatrix
		{
			get
			{
				Matrix4x4 m = Matrix4x4.TRS(m_pos, m_rot, m_scale);
				return m_parent == null ? m : m_parent.localToWorldMatrix * m;
			}
		}

		public Matrix4x4 worldToLocalMatrix
		{
			get { return localToWorldMatrix.inverse; }
		}

		public void SetPositionAndRotation(Vector3 position, Quaternion rotation)
		{
			this.position = position;
			this.rotation = rotation;
		}

		public Vector3 TransformPoint(Vector3 p)
		{
			for (Transform t = this; t is not null; t = t.m_parent)
			{
				p = t.m_pos + t.m_rot * Vector3.Scale(t.m_scale, p);
			}
			return p;
		}

		public Vector3 TransformPoint(float x, float y, float z) { return TransformPoint(new Vector3(x, y, z)); }

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			if (m_parent != null)
			{
				p = m_parent.InverseTransformPoint(p);
			}
			return Unscale(Quaternion.Inverse(m_rot) * (p - m_pos));
		}

		public Vector3 InverseTransformPoint(float x, float y, float z) { return InverseTransformPoint(new Vector3(x, y, z)); }

		public Vector3 TransformVector(Vector3 v)
		{
			for (Transform t = this; t is not null; t = t.m_parent)
			{
				v = t.m_rot * Vector3.Scale(t.m_scale, v);
			}
			return v;
		}

		public Vector3 TransformVector(float x, float y, float z) { return TransformVector(new Vector3(x, y, z)); }

		public Vector3 InverseTransformVector(Vector3 v)
		{
			if (m_parent != null)
			{
				v = m_parent.InverseTransformVector(v);
			}
			return Unscale(Quaternion.Inverse(m_rot) * v);
		}

		public Vector3 InverseTransformVector(float x, float y, float z) { return InverseTransformVector(new Vector3(x, y, z)); }

		public Vector3 TransformDirection(Vector3 d) { return rotation * d; }
		public Vector3 TransformDirection(float x, float y, float z) { return TransformDirection(new Vector3(x, y, z)); }
		public Vector3 InverseTransformDirection(Vector3 d) { return Quaternion.Inverse(rotation) * d; }
		public Vector3 InverseTransformDirection(float x, float y, float z) { return InverseTransformDirection(new Vector3(x, y, z)); }

		Vector3 Unscale(Vector3 v)
		{
			return new Vector3(m_scale.x == 0f ? 0f : v.x / m_scale.x, m_scale.y == 0f ? 0f : v.y / m_scale.y, m_scale.z == 0f ? 0f : v.z / m_scale.z);
		}

		public void Translate(Vector3 translation, Space relativeTo = Space.Self)
		{
			position += relativeTo == Space.World ? translation : TransformDirection(translation);
		}

		public void Translate(float x, float y, float z, Space relativeTo = Space.Self) { Translate(new Vector3(x, y, z), relativeTo); }

		public void Translate(Vector3 translation, Transform relativeTo)
		{
			position += relativeTo != null ? relativeTo.TransformDirection(translation) : translation;
		}

		public void Rotate(Vector3 eulers, Space relativeTo = Space.Self)
		{
			Quaternion q = Quaternion.Euler(eulers);
			if (relativeTo == Space.Self)
			{
				localRotation = m_rot * q;
			}
			else
			{
				rotation = q * rotation;
			}
		}

		public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo = Space.Self) { Rotate(new Vector3(xAngle, yAngle, zAngle), relativeTo); }

		public void Rotate(Vector3 axis, float angle, Space relativeTo = Space.Self)
		{
			if (relativeTo == Space.Self)
			{
				axis = TransformDirection(axis);
			}
			rotation = Quaternion.AngleAxis(angle, axis) * rotation;
		}

		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}

		public void LookAt(Transform target) { LookAt(target.position, Vector3.up); }
		public void LookAt(Transform target, Vector3 worldUp) { LookAt(target.position, worldUp); }
		public void LookAt(Vector3 worldPosition) { LookAt(worldPosition, Vector3.up); }

		public void LookAt(Vector3 worldPosition, Vector3 worldUp)
		{
			Vector3 d = worldPosition - position;
			if (d.sqrMagnitude > 1e-12f)
			{
				rotation = Quaternion.LookRotation(d, worldUp);
			}
		}

		public Transform parent
		{
			get { return m_parent; }
			set { SetParent(value, true); }
		}

		public Transform root
		{
			get
			{
				Transform t = this;
				while (t.m_parent is not null)
				{
					t = t.m_parent;
				}
				return t;
			}
		}

		public int childCount
		{
			get { return m_children.Count; }
		}

		public void SetParent(Transform parent)
		{
			SetParent(parent, true);
		}

		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (p == m_parent || m_go == null)
			{
				return;
			}
			for (Transform t = p; t is not null; t = t.m_parent)
			{
				if (t == this)
				{
					Debug.LogError("SetParent: " + name + " cannot be parented to its own child");
					return;
				}
			}
			Vector3 wp = position, ws = lossyScale;
			Quaternion wr = rotation;
			bool was = m_go.live;
			var old = m_go.sceneData;
			if (m_parent != null)
			{
				m_parent.m_children.Remove(this);
			}
			else
			{
				m_go.MoveToScene(null);
			}
			m_parent = p;
			if (p != null)
			{
				p.m_children.Add(this);
			}
			else
			{
				m_go.MoveToScene(old);
			}
			if (worldPositionStays)
			{
				position = wp;
				rotation = wr;
				Vector3 ps = p == null ? Vector3.one : p.lossyScale;
				localScale = new Vector3(ps.x == 0f ? ws.x : ws.x / ps.x, ps.y == 0f ? ws.y : ws.y / ps.y, ps.z == 0f ? ws.z : ws.z / ps.z);
			}
			if (was != m_go.live)
			{
				Engine.LiveChanged(m_go, !was);
			}
		}

		public void DetachChildren()
		{
			foreach (Transform c in m_children.ToArray())
			{
				c.SetParent(null, true);
			}
		}

		public Transform GetChild(int index)
		{
			// An index out of range throws ArgumentOutOfRangeException from the list, where Unity
			// throws a UnityException reporting the child out of bounds.
			return m_children[index];
		}

		public Transform Find(string n)
		{
			Transform t = this;
			foreach (string part in n.Split('/'))
			{
				Transform found = null;
				foreach (Transform c in t.m_children)
				{
					if (c.m_go.m_name == part)
					{
						found = c;
						break;
					}
				}
				if (found == null)
				{
					return null;
				}
				t = found;
			}
			return t;
		}

		public Transform FindChild(string n) { return Find(n); }

		public bool IsChildOf(Transform parent)
		{
			for (Transform t = this; t is not null; t = t.m_parent)
			{
				if (t == parent)
				{
					return true;
				}
			}
			return false;
		}

		public int GetSiblingIndex()
		{
			if (m_parent != null)
			{
				return m_parent.m_children.IndexOf(this);
			}
			return m_go.m_scene != null ? m_go.m_scene.roots.IndexOf(m_go) : 0;
		}

		public void SetSiblingIndex(int index)
		{
			if (m_parent != null)
			{
				List<Transform> s = m_parent.m_children;
				s.Remove(this);
				s.Insert(System.Math.Clamp(index, 0, s.Count), this);
			}
			else if (m_go.m_scene != null)
			{
				List<GameObject> s = m_go.m_scene.roots;
				s.Remove(m_go);
				s.Insert(System.Math.Clamp(index, 0, s.Count), m_go);
			}
		}

		public void SetAsFirstSibling() { SetSiblingIndex(0); }
		public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }

		public IEnumerator GetEnumerator()
		{
			return m_children.ToArray().GetEnumerator();
		}
	}
}
