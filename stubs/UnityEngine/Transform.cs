// Stand-in for the Unity engine's Transform: the place of a game object and its parent and children (the engine can't be had here).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum Space { World = 0, Self = 1 }

	public class Transform : Component, IEnumerable
	{
		internal readonly List<Transform> children = new List<Transform>();
		Transform pParent;

		public Vector3 localPosition { get; set; }
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = Vector3.one;

		public Transform parent
		{
			get { return pParent; }
			set { SetParent(value, true); }
		}
		public Transform root { get { return pParent == null ? this : pParent.root; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }

		public Vector3 lossyScale { get { return pParent == null ? localScale : Vector3.Scale(pParent.lossyScale, localScale); } }

		public Vector3 position
		{
			get { return pParent == null ? localPosition : pParent.TransformPoint(localPosition); }
			set { localPosition = pParent == null ? value : pParent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return pParent == null ? localRotation : pParent.rotation * localRotation; }
			set { localRotation = pParent == null ? value : Quaternion.Inverse(pParent.rotation) * value; }
		}

		public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 s = lossyScale;
			Vector3 local = Quaternion.Inverse(rotation) * (p - position);
			return new Vector3(s.x == 0f ? 0f : local.x / s.x, s.y == 0f ? 0f : local.y / s.y, s.z == 0f ? 0f : local.z / s.z);
		}

		public void Translate(Vector3 translation, Space relativeTo = Space.Self)
		{
			position += relativeTo == Space.World ? translation : rotation * translation;
		}

		public void Rotate(Vector3 eulerAngles, Space relativeTo = Space.Self)
		{
			Quaternion q = Quaternion.Euler(eulerAngles);
			if (relativeTo == Space.Self) localRotation = localRotation * q;
			else rotation = q * rotation;
		}

		public void SetParent(Transform newParent, bool worldPositionStays = true)
		{
			if (newParent == pParent) return;
			Vector3 p = position;
			Quaternion r = rotation;
			Vector3 s = lossyScale;
			SetParentInternal(newParent);
			if (worldPositionStays)
			{
				position = p;
				rotation = r;
				Vector3 ps = pParent == null ? Vector3.one : pParent.lossyScale;
				localScale = new Vector3(ps.x == 0f ? 0f : s.x / ps.x, ps.y == 0f ? 0f : s.y / ps.y, ps.z == 0f ? 0f : s.z / ps.z);
			}
			gameObject.RefreshHierarchy();
		}

		internal void SetParentInternal(Transform newParent)
		{
			pParent?.children.Remove(this);
			pParent = newParent;
			pParent?.children.Add(this);
		}

		// Child by name, or by path "a/b"; inactive children are found too.
		public Transform Find(string name)
		{
			Transform current = this;
			foreach (string part in name.Split('/'))
			{
				current = current.children.Find(c => c.name == part);
				if (current == null) return null;
			}
			return current;
		}

		/// <summary>
		/// Enumerates a copy of the children, so reparenting a child inside a foreach skips none
		/// here, whereas Unity's enumerator reads the live list by index and can skip one.
		/// </summary>
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
	}
}
