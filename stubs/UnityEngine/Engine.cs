// Stand-in for the Unity engine's player loop: one call runs a frame, for the host and the tests (the engine can't be had here).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		// Seconds of game time one RunFrame adds (times Time.timeScale).
		public static float frameTime = 1f / 30f;
		// Exceptions thrown by scripts called from the engine; they are logged and the frame goes
		// on, as in Unity.
		public static readonly List<Exception> exceptions = new List<Exception>();

		internal sealed class Invocation
		{
			internal readonly MonoBehaviour owner;
			internal readonly string methodName;
			internal readonly double time;
			internal Invocation(MonoBehaviour owner, string methodName, double time) { this.owner = owner; this.methodName = methodName; this.time = time; }
		}

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		internal static readonly HashSet<GameObject> keptOnLoad = new HashSet<GameObject>();
		static readonly List<KeyValuePair<Object, double>> pendingDestroys = new List<KeyValuePair<Object, double>>();
		static readonly List<Action> posted = new List<Action>();
		static readonly Dictionary<(Type, string, bool), MethodInfo> messageCache = new Dictionary<(Type, string, bool), MethodInfo>();
		internal static int frame;

		// One frame: Start for new scripts, Update, due Invokes and service answers, coroutines,
		// LateUpdate, then the destroys and scene loads asked for during the frame.
		public static void RunFrame()
		{
			frame++;
			Time.Advance(frameTime);
			Input.BeginFrame();

			foreach (MonoBehaviour b in Running())
			{
				if (b.started) continue;
				b.started = true;
				SendEngineMessage(b, "Start");
			}
			foreach (MonoBehaviour b in Running()) if (b.started) SendEngineMessage(b, "Update");

			foreach (Invocation i in invokes.Where(i => i.time <= Time.timeValue + 1e-6).ToArray())
			{
				if (!invokes.Remove(i) || i.owner.destroyed) continue;
				MethodInfo m = FindMessage(i.owner.GetType(), i.methodName, false);
				if (m == null) Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.methodName + " couldn't be called.");
				else Call(i.owner, m, null);
			}
			Action[] answers = posted.ToArray();
			posted.Clear();
			foreach (Action a in answers) Guard(a);

			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.done || c.lastFrame == frame || c.waitingCoroutine) continue;
				if (c.waitingWww != null && !c.waitingWww.isDone) continue;
				if (c.resumeAt > Time.timeValue + 1e-6) continue;
				Step(c);
			}

			foreach (MonoBehaviour b in Running()) if (b.started) SendEngineMessage(b, "LateUpdate");

			foreach (KeyValuePair<Object, double> d in pendingDestroys.Where(d => d.Value <= Time.timeValue + 1e-6).ToArray())
			{
				pendingDestroys.Remove(d);
				DestroyNow(d.Key);
			}
			Application.PerformLoads();
		}

		// Destroys every object without calling scripts and puts the engine back as at start.
		public static void Reset()
		{
			foreach (GameObject go in objects)
			{
				go.destroyed = true;
				foreach (Component c in go.components) c.destroyed = true;
			}
			objects.Clear();
			behaviours.Clear();
			coroutines.Clear();
			invokes.Clear();
			keptOnLoad.Clear();
			pendingDestroys.Clear();
			posted.Clear();
			exceptions.Clear();
			frame = 0;
			frameTime = 1f / 30f;
			Time.ResetTime();
			Input.ResetInput();
			Application.ResetApplication();
			Resources.loader = null;
			Resources.requests.Clear();
			Screen.width = 1024;
			Screen.height = 768;
			Social.Active = new SocialPlatforms.Local();
		}

		static IEnumerable<MonoBehaviour> Running()
		{
			return behaviours.ToArray().Where(b => b.live && !b.destroyed && !b.gameObject.isAsset);
		}

		// An answer from a device or service, delivered on the next frame.
		internal static void Post(Action action) { posted.Add(action); }

		internal static void ScheduleDestroy(Object obj, float delay)
		{
			pendingDestroys.Add(new KeyValuePair<Object, double>(obj, Time.timeValue + delay));
		}

		/// <summary>
		/// A Transform passed here is left as it is and nothing is logged. Unity also refuses to
		/// destroy a Transform, but it logs an error saying so.
		/// </summary>
		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			if (obj is GameObject go)
			{
				go.activeSelfValue = false;
				go.RefreshHierarchy();
				DestroyTree(go);
				go.transform.SetParentInternal(null);
			}
			else if (obj is Component c && !(c is Transform))
			{
				if (c is Behaviour b) b.enabled = false;
				EndComponent(c);
				c.gameObject.components.Remove(c);
			}
			else if (!(obj is Component)) obj.destroyed = true;
		}

		static void DestroyTree(GameObject go)
		{
			foreach (Component c in go.components.ToArray()) EndComponent(c);
			foreach (Transform child in go.transform.children.ToArray()) DestroyTree(child.gameObject);
			go.destroyed = true;
			objects.Remove(go);
			keptOnLoad.Remove(go);
		}

		static void EndComponent(Component c)
		{
			if (c is MonoBehaviour b)
			{
				StopCoroutines(b, null);
				invokes.RemoveAll(i => i.owner == (object)b);
				if (b.awoken) SendEngineMessage(b, "OnDestroy");
				behaviours.Remove(b);
			}
			c.destroyed = true;
		}

		// Non-additive scene load: everything but the objects kept by DontDestroyOnLoad goes.
		internal static void ClearScene()
		{
			foreach (GameObject go in objects.Where(o => o.transform.parent == null && !keptOnLoad.Contains(o) && !o.asset).ToArray())
			{
				DestroyNow(go);
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine { owner = owner, routine = routine, methodName = methodName };
			coroutines.Add(c);
			Step(c);
			return c;
		}

		internal static void StopCoroutines(MonoBehaviour owner, string methodName)
		{
			foreach (Coroutine c in coroutines.Where(c => c.owner == (object)owner && (methodName == null || c.methodName == methodName)).ToArray())
			{
				c.done = true;
				coroutines.Remove(c);
			}
		}

		// Runs the coroutine to its next yield and records what it waits for.
		static void Step(Coroutine c)
		{
			while (true)
			{
				c.lastFrame = frame;
				c.waitingWww = null;
				c.waitingCoroutine = false;
				c.resumeAt = 0;
				bool more;
				try { more = c.routine.MoveNext(); }
				catch (Exception e) { Report(e); more = false; }
				if (c.done) return;
				if (!more)
				{
					c.done = true;
					coroutines.Remove(c);
					if (c.waiter != null && !c.waiter.done) Step(c.waiter);
					return;
				}
				object yielded = c.routine.Current;
				if (yielded is IEnumerator nested) yielded = StartCoroutine(c.owner, nested, null);
				if (yielded is Coroutine inner)
				{
					if (inner.done) continue;
					inner.waiter = c;
					c.waitingCoroutine = true;
				}
				else if (yielded is WaitForSeconds w) c.resumeAt = Time.timeValue + w.seconds;
				else if (yielded is WWW www) c.waitingWww = www;
				return;
			}
		}

		// Awake, Start, Update...: a method of that name with no parameter, any access level,
		// declared by the script or a base script. Start may be a coroutine.
		internal static void SendEngineMessage(Component c, string name)
		{
			MethodInfo m = FindMessage(c.GetType(), name, false);
			if (m != null) Call((MonoBehaviour)c, m, null);
		}

		internal static MethodInfo FindMessage(Type type, string name, bool oneParameterToo)
		{
			var key = (type, name, oneParameterToo);
			if (messageCache.TryGetValue(key, out MethodInfo found)) return found;
			for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				MethodInfo[] candidates = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(m => m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= (oneParameterToo ? 1 : 0)).ToArray();
				found = candidates.OrderBy(m => m.GetParameters().Length).FirstOrDefault();
			}
			messageCache[key] = found;
			return found;
		}

		internal static object ArgumentFor(MethodInfo m, object value)
		{
			Type p = m.GetParameters()[0].ParameterType;
			return value == null && p.IsValueType ? Activator.CreateInstance(p) : value;
		}

		internal static void Call(MonoBehaviour target, MethodInfo m, object[] args)
		{
			try
			{
				object result = m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
				// In this stub, any message or Invoke whose method returns an IEnumerator is
				// started as a coroutine, Update included. Unity accepts a coroutine for Start,
				// but it rejects an Update coroutine with a logged error and does not run it.
				if (result is IEnumerator routine) StartCoroutine(target, routine, null);
			}
			catch (Exception e) { Report(e); }
		}

		static void Guard(Action a)
		{
			try { a(); }
			catch (Exception e) { Report(e); }
		}

		static void Report(Exception e)
		{
			exceptions.Add(e);
			Debug.LogException(e);
		}
	}
}
