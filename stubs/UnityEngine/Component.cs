// Stand-in for the Unity engine's Component and Behaviour: parts of a game object and their Awake/OnEnable/OnDisable (the engine can't be had here).
using System;
using System.Reflection;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0;
		/// <summary>
		/// Only the one-type constructor exists in this stub, and m_Type0 is the only field;
		/// Unity's RequireComponent also takes two or three types, kept in m_Type1 and m_Type2.
		/// </summary>
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
	}

	// Marks a non-public field that Instantiate copies, as Unity serializes it.
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	public class Component : Object
	{
		internal GameObject gameObjectValue;
		internal bool awoken, live, started;

		public GameObject gameObject { get { return gameObjectValue; } }
		public Transform transform { get { return gameObjectValue?.transform; } }
		public override string name { get { return gameObjectValue?.name; } set { gameObjectValue.name = value; } }
		public string tag { get { return gameObjectValue.tag; } set { gameObjectValue.tag = value; } }

		internal virtual bool wantsEnable { get { return true; } }

		// Brings the script's state in line with its object's activity and its own enabled flag:
		// Awake once when first active, then OnEnable/OnDisable on each change.
		internal void RefreshState()
		{
			if (destroyed || gameObjectValue == null || !(this is MonoBehaviour)) return;
			if (!gameObjectValue.activeInHierarchy)
			{
				Engine.StopCoroutines((MonoBehaviour)this, null);
				if (live) { live = false; Engine.SendEngineMessage(this, "OnDisable"); }
				return;
			}
			if (!awoken)
			{
				awoken = true;
				Engine.SendEngineMessage(this, "Awake");
				if (destroyed || !gameObjectValue.activeInHierarchy) return;
			}
			if (wantsEnable && !live) { live = true; Engine.SendEngineMessage(this, "OnEnable"); }
			else if (!wantsEnable && live) { live = false; Engine.SendEngineMessage(this, "OnDisable"); }
		}

		public T GetComponent<T>() { return gameObjectValue.GetComponent<T>(); }
		public Component GetComponent(Type type) { return gameObjectValue.GetComponent(type); }
		public T[] GetComponents<T>() { return gameObjectValue.GetComponents<T>(); }
		public T GetComponentInChildren<T>(bool includeInactive = false) { return gameObjectValue.GetComponentInChildren<T>(includeInactive); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return gameObjectValue.GetComponentsInChildren<T>(includeInactive); }

		public void SendMessage(string methodName) { gameObjectValue.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { gameObjectValue.SendMessage(methodName, value); }
		public void SendMessage(string methodName, SendMessageOptions options) { gameObjectValue.SendMessage(methodName, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { gameObjectValue.SendMessage(methodName, value, options); }
		public void BroadcastMessage(string methodName) { gameObjectValue.BroadcastMessage(methodName); }
		public void BroadcastMessage(string methodName, object value) { gameObjectValue.BroadcastMessage(methodName, value); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { gameObjectValue.BroadcastMessage(methodName, options); }
		public void BroadcastMessage(string methodName, object value, SendMessageOptions options) { gameObjectValue.BroadcastMessage(methodName, value, options); }
	}

	public class Behaviour : Component
	{
		bool pEnabled = true;

		public bool enabled
		{
			get { return pEnabled; }
			set
			{
				if (pEnabled == value) return;
				pEnabled = value;
				RefreshState();
			}
		}

		internal override bool wantsEnable { get { return pEnabled; } }
	}
}
