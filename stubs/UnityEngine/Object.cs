// Stand-in for the Unity engine's Object base class: names, destroy, instantiate, find (the engine can't be had here).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	[Flags]
	public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSaveInEditor = 4, NotEditable = 8, DontSaveInBuild = 16, DontUnloadUnusedAsset = 32, DontSave = 52, HideAndDontSave = 61 }

	public class Object
	{
		string pName;
		internal bool destroyed;

		public virtual string name { get { return pName; } set { pName = value; } }
		public HideFlags hideFlags { get; set; }

		// A destroyed object compares equal to null, as in Unity.
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = ReferenceEquals(a, null) || a.destroyed;
			bool bNull = ReferenceEquals(b, null) || b.destroyed;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return o != null; }
		/// <summary>
		/// Reference identity only in this stub; Unity's Equals uses the same null-aware check as
		/// ==, so there a destroyed object equals null.
		/// </summary>
		public override bool Equals(object other) { return ReferenceEquals(this, other); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		// Removed at the end of the frame, or t seconds later.
		public static void Destroy(Object obj, float t = 0f)
		{
			if (ReferenceEquals(obj, null)) return;
			Engine.ScheduleDestroy(obj, t);
		}

		public static void DestroyImmediate(Object obj)
		{
			if (ReferenceEquals(obj, null)) return;
			Engine.DestroyNow(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null) Engine.keptOnLoad.Add(go.transform.root.gameObject);
		}

		public static Object Instantiate(Object original)
		{
			if (original is GameObject go) return CloneHierarchy(go);
			if (original is Component c) return CloneHierarchy(c.gameObject, c);
			Object copy = original.Copy();
			copy.name = original.name + "(Clone)";
			return copy;
		}

		internal virtual Object Copy() { return (Object)MemberwiseClone(); }

		// Copies the hierarchy inactive, copies the fields (references inside the copied
		// hierarchy are remapped), then activates it so Awake/OnEnable see the copied values.
		static Object CloneHierarchy(GameObject original, Component wanted = null)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject root = CopyObject(original, map);
			root.name = original.name + "(Clone)";
			root.transform.localPosition = original.transform.position;
			root.transform.localRotation = original.transform.rotation;
			foreach (KeyValuePair<Object, Object> pair in map)
			{
				if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
			}
			root.SetActive(original.activeSelf);
			return wanted == null ? root : map[wanted];
		}

		static GameObject CopyObject(GameObject original, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(original.name);
			copy.activeSelfValue = false;
			copy.layer = original.layer;
			copy.tag = original.tag;
			map[original] = copy;
			map[original.transform] = copy.transform;
			copy.transform.localPosition = original.transform.localPosition;
			copy.transform.localRotation = original.transform.localRotation;
			copy.transform.localScale = original.transform.localScale;
			foreach (Component c in original.components)
			{
				if (!(c is Transform)) map[c] = copy.AddComponentInternal(c.GetType(), false);
			}
			foreach (Transform child in original.transform.children.ToArray())
			{
				GameObject childCopy = CopyObject(child.gameObject, map);
				childCopy.transform.SetParentInternal(copy.transform);
				childCopy.activeSelfValue = child.gameObject.activeSelf;
			}
			return copy;
		}

		// Copies what Unity would serialize: public or [SerializeField] fields, lists and arrays
		// copied, references into the copied hierarchy remapped.
		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || !(f.IsPublic || f.IsDefined(typeof(SerializeField), true))) continue;
					Type ft = f.FieldType;
					bool copied = ft.IsValueType || ft == typeof(string) || typeof(Object).IsAssignableFrom(ft) || ft.IsArray
						|| (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) || ft.IsDefined(typeof(SerializableAttribute), false);
					// A value of a [Serializable] class, and each such item in a copied list or
					// array, keeps the same instance in this stub, so clone and original share it;
					// Unity copies these by value, giving the clone its own instance.
					if (copied) f.SetValue(to, Remap(f.GetValue(from), map));
				}
			}
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
			if (value is Array array)
			{
				Array copy = (Array)array.Clone();
				for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
				return copy;
			}
			if (value is IList list && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
			{
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list) copy.Add(Remap(item, map));
				return copy;
			}
			return value;
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return FindObjectsOfType<T>().FirstOrDefault();
		}

		// Active objects of the scene only, as in Unity.
		public static T[] FindObjectsOfType<T>() where T : Object
		{
			List<T> found = new List<T>();
			foreach (GameObject go in Engine.objects)
			{
				if (!go.activeInHierarchy || go.isAsset) continue;
				if (go is T g) found.Add(g);
				foreach (Component c in go.components)
				{
					if (c is T tc) found.Add(tc);
				}
			}
			return found.ToArray();
		}
	}
}
