// Stand-in for the engine's runtime: the scene's objects, the lifecycle calls in the engine's order,
// coroutines, Instantiate and Destroy, frames of 0.02 s, and scene loading through builders that the
// host registers. The engine is not on these machines, so this plays its part plainly.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Runs the scripts' lifecycle in one fixed order per frame, and each frame is exactly 0.02 s
	/// long with one FixedUpdate and one physics step, where Unity's frames vary in length and may
	/// run zero or several fixed steps. Scene objects live in one shared list that loading,
	/// Instantiate and Destroy change. Coroutines wait in a second list and resume in the phase
	/// their yield asks for.
	/// </summary>
	public class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string name;
		internal object wait;
		internal int readyFrame, readyStep;
		internal float readyTime;
	}

	public class YieldInstruction
	{
	}

	public class WaitForSeconds : YieldInstruction
	{
		internal float seconds;

		public WaitForSeconds (float seconds)
		{
			this.seconds = seconds;
		}
	}

	public class WaitForFixedUpdate : YieldInstruction
	{
	}

	public class WaitForEndOfFrame : YieldInstruction
	{
	}

	public static class Engine
	{
		public const float Step = 0.02f;
		internal static readonly object Missing = new object ();
		internal static bool building;
		internal static List<GameObject> Objects = new List<GameObject> ();
		static List<Coroutine> coroutines = new List<Coroutine> ();
		static List<Object> toDestroy = new List<Object> ();
		static Dictionary<string, Action> scenes = new Dictionary<string, Action> ();
		static string pendingScene;
		internal static string activeScene = "";
		internal static int frame, steps;
		static string phase = "";
		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo> ();

		public static void RegisterScene (string name, Action builder)
		{
			scenes [name] = builder;
		}

		internal static void Register (GameObject go)
		{
			Objects.Add (go);
		}

		// Takes a built hierarchy out of the scene: a prefab gets no calls, is not found and has no physics.
		public static GameObject Prefab (GameObject go)
		{
			go.prefab = true;
			Objects.Remove (go);
			foreach (Transform child in go.transform.children)
				Prefab (child.gameObject);
			return go;
		}

		internal static void LoadScene (string name)
		{
			pendingScene = name;
		}

		// Builds a registered scene at once: the old scene goes, the builder makes the new one, then
		// every active object is woken and the first frame runs.
		public static void Load (string name)
		{
			foreach (GameObject go in Objects.ToArray ())
				Mark (go);
			Objects.Clear ();
			coroutines.Clear ();
			toDestroy.Clear ();
			Physics.Reset ();
			activeScene = name;
			building = true;
			try {
				scenes [name] ();
			} finally {
				building = false;
			}
			foreach (GameObject go in Objects.ToArray ())
				if (go.transform.parent == null)
					Awaken (go);
			// The new scene's first frame runs before anything else can happen in it.
			Frame ();
		}

		// A path names a root object (or, failing that, any object), then children by name or
		// index; "Name#2" is the third object of that name.
		public static GameObject Find (string path)
		{
			string[] parts = path.Split ('/');
			string first = parts [0];
			int skip = 0, hash = first.LastIndexOf ('#');
			if (hash > 0 && int.TryParse (first.Substring (hash + 1), out skip))
				first = first.Substring (0, hash);
			int roots = skip, any = skip;
			GameObject go = Objects.Find (o => o.transform.parent == null && o.name == first && roots-- == 0);
			if (go == null)
				go = Objects.Find (o => o.name == first && any-- == 0);
			for (int i = 1; i < parts.Length && go != null; i++) {
				Transform t = go.transform, next = null;
				int index;
				if (int.TryParse (parts [i], out index))
					next = index >= 0 && index < t.childCount ? t.GetChild (index) : null;
				else
					foreach (Transform c in t.children)
						if (c.name == parts [i]) {
							next = c;
							break;
						}
				go = next == null ? null : next.gameObject;
			}
			return go;
		}

		internal static void Awaken (GameObject go)
		{
			if (go.prefab || !go.activeInHierarchy)
				return;
			foreach (Component c in go.components.ToArray ())
				if (!c.awakened && !c.destroyed) {
					c.awakened = true;
					// Only the awake hook runs here: no OnEnable call follows it, whereas Unity
					// sends OnEnable to each enabled script right after its Awake.
					Guard (c.OnAwake);
				}
			foreach (Transform child in go.transform.children.ToArray ())
				Awaken (child.gameObject);
		}

		static void Guard (Action a)
		{
			try {
				a ();
			} catch (Exception e) {
				Exception inner = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
				Debug.LogError (inner.GetType ().Name + ": " + inner.Message + "\n" + inner.StackTrace);
			}
		}

		// Calls a message method by name; Missing when the script has none.
		internal static object Call (Component c, string method, params object[] args)
		{
			MethodInfo m;
			string key = c.GetType ().FullName + "." + method + "/" + args.Length;
			if (!methods.TryGetValue (key, out m)) {
				for (Type t = c.GetType (); t != null && m == null && t != typeof (MonoBehaviour); t = t.BaseType)
					foreach (MethodInfo mi in t.GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (mi.Name == method && mi.GetParameters ().Length == args.Length) {
							m = mi;
							break;
						}
				methods [key] = m;
			}
			if (m == null)
				return Missing;
			object result = null;
			Guard (() => result = m.Invoke (c, args));
			return result;
		}

		public static Coroutine StartCoroutine (MonoBehaviour owner, IEnumerator routine, string name = null)
		{
			Coroutine co = new Coroutine { owner = owner, routine = routine, name = name };
			Advance (co);
			return co;
		}

		internal static void StopCoroutine (MonoBehaviour owner, string name)
		{
			coroutines.RemoveAll (co => co.owner == owner && co.name == name);
		}

		static void Advance (Coroutine co)
		{
			bool more = false;
			Guard (() => more = co.routine.MoveNext ());
			if (!more)
				return;
			co.wait = co.routine.Current;
			co.readyFrame = frame + 1;
			co.readyStep = steps + 1;
			WaitForSeconds ws = co.wait as WaitForSeconds;
			co.readyTime = Time.time + (ws == null ? 0 : ws.seconds);
			if (co.wait is WaitForEndOfFrame && phase != "end")
				co.readyFrame = frame;
			coroutines.Add (co);
		}

		static void Resume (Func<Coroutine, bool> ready)
		{
			foreach (Coroutine co in coroutines.ToArray ()) {
				if (!ready (co))
					continue;
				coroutines.Remove (co);
				if (co.owner.IsAlive () && co.owner.gameObject.activeInHierarchy)
					Advance (co);
			}
		}

		internal static void StopInactiveCoroutines ()
		{
			coroutines.RemoveAll (co => !co.owner.IsAlive () || !co.owner.gameObject.activeInHierarchy);
		}

		static void Each (Action<MonoBehaviour> act, bool needStarted)
		{
			foreach (GameObject go in Objects.ToArray ()) {
				if (go.destroyed || !go.activeInHierarchy)
					continue;
				foreach (Component c in go.components.ToArray ()) {
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null && mb.enabled && !mb.destroyed && mb.awakened && (mb.started || !needStarted) && go.activeInHierarchy)
						act (mb);
				}
			}
		}

		// One frame: Start for new scripts, FixedUpdate and a physics step, Update, the coroutines,
		// the end of frame, then the frame's Destroy calls and a pending scene change.
		public static void Frame ()
		{
			// What the host's commands destroyed between frames goes first, as it would have gone at
			// the end of the frame that took the touch.
			FlushDestroyed ();
			frame++;
			Time.time = frame * Step;
			phase = "start";
			Each (mb => {
				if (mb.started)
					return;
				mb.started = true;
				object r = Call (mb, "Start");
				if (r is IEnumerator)
					StartCoroutine (mb, (IEnumerator)r);
			}, false);
			phase = "fixed";
			Each (mb => Call (mb, "FixedUpdate"), true);
			Physics.Simulate ();
			steps++;
			Resume (co => co.wait is WaitForFixedUpdate && steps >= co.readyStep);
			phase = "update";
			Each (mb => Call (mb, "Update"), true);
			Resume (co => (co.wait == null || co.wait is WaitForSeconds) && frame >= co.readyFrame && Time.time + 1e-4f >= co.readyTime);
			phase = "end";
			Resume (co => co.wait is WaitForEndOfFrame && frame >= co.readyFrame);
			phase = "";
			UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.EndFrame ();
			FlushDestroyed ();
			if (pendingScene != null) {
				string s = pendingScene;
				pendingScene = null;
				Load (s);
			}
		}

		static void FlushDestroyed ()
		{
			foreach (Object o in toDestroy.ToArray ())
				MarkDestroyed (o);
			toDestroy.Clear ();
		}

		internal static void Destroy (Object obj)
		{
			if ((object)obj != null && !toDestroy.Contains (obj))
				toDestroy.Add (obj);
		}

		static void MarkDestroyed (Object obj)
		{
			GameObject go = obj as GameObject;
			if (go == null) {
				Component c = obj as Component;
				obj.destroyed = true;
				if (c != null && c.owner != null)
					c.owner.components.Remove (c);
				return;
			}
			if (go.transform.parent != null && !go.transform.parent.gameObject.destroyed)
				go.transform.parent.children.Remove (go.transform);
			Mark (go);
			StopInactiveCoroutines ();
		}

		/// <summary>
		/// Flags the object, its components and its children as destroyed without calling
		/// OnDestroy, which Unity sends to the scripts of a destroyed object and of an unloaded
		/// scene.
		/// </summary>
		static void Mark (GameObject go)
		{
			go.destroyed = true;
			Objects.Remove (go);
			foreach (Component c in go.components)
				c.destroyed = true;
			foreach (Transform child in go.transform.children)
				Mark (child.gameObject);
		}

		internal static T Instantiate<T> (T original, Vector3? position, Quaternion? rotation) where T : Object
		{
			GameObject src = original as GameObject ?? ((Component)(Object)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object> ();
			GameObject copy = CloneTree (src, null, map);
			copy.name = src.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Key is Component && !(pair.Key is Transform))
					CopyFields ((Component)pair.Key, (Component)pair.Value, map);
			if (position.HasValue) {
				copy.transform.position = position.Value;
				copy.transform.rotation = rotation.Value;
			}
			if (!building)
				Awaken (copy);
			return (T)map [original];
		}

		static GameObject CloneTree (GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			bool was = building;
			building = true;
			GameObject go = new GameObject (src.name, src.transform is RectTransform ? new[] { typeof (RectTransform) } : new Type[0]);
			building = was;
			go.tag = src.tag;
			go.selfActive = src.selfActive;
			map [src] = go;
			map [src.transform] = go.transform;
			go.transform.localPosition = src.transform.localPosition;
			go.transform.localEulerAngles = src.transform.localEulerAngles;
			go.transform.localScale = src.transform.localScale;
			if (parent != null) {
				go.transform.parentT = parent;
				parent.children.Add (go.transform);
			}
			foreach (Component c in src.components)
				if (!(c is Transform) && !c.destroyed) {
					Component n = (Component)Activator.CreateInstance (c.GetType (), true);
					n.owner = go;
					go.components.Add (n);
					map [c] = n;
				}
			foreach (Transform child in src.transform.children)
				CloneTree (child.gameObject, go.transform, map);
			return go;
		}

		static IEnumerable<FieldInfo> Fields (Type type, bool serializedOnly)
		{
			// With serializedOnly set, only public fields pass. A private field marked
			// SerializeField is therefore neither copied by Instantiate nor filled by
			// FillSerialized here, though Unity serializes it.
			for (Type t = type; t != typeof (Component) && t != typeof (MonoBehaviour) && t != null; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || !serializedOnly))
						yield return f;
		}

		static bool IsScript (Type t)
		{
			return t.Assembly == typeof (Engine).Assembly && (t.Namespace == null || !t.Namespace.StartsWith ("Unity"));
		}

		static void CopyFields (Component src, Component dst, Dictionary<Object, Object> map)
		{
			foreach (FieldInfo f in Fields (src.GetType (), IsScript (src.GetType ())))
				f.SetValue (dst, CopyValue (f.GetValue (src), map));
		}

		// Lists, arrays and serializable classes are copied deep; references into the copied
		// hierarchy point at the copy.
		static object CopyValue (object v, Dictionary<Object, Object> map)
		{
			if (v == null)
				return null;
			Object o = v as Object;
			if (o != null) {
				Object mapped;
				if (map.TryGetValue (o, out mapped))
					return mapped;
				Material mat = o as Material;
				return mat != null ? new Material { color = mat.color } : o;
			}
			Type t = v.GetType ();
			if (t.IsValueType || v is string)
				return v;
			Array a = v as Array;
			if (a != null) {
				Array n = Array.CreateInstance (t.GetElementType (), a.Length);
				for (int i = 0; i < a.Length; i++)
					n.SetValue (CopyValue (a.GetValue (i), map), i);
				return n;
			}
			IList list = v as IList;
			if (list != null && t.IsGenericType) {
				IList n = (IList)Activator.CreateInstance (t);
				foreach (object e in list)
					n.Add (CopyValue (e, map));
				return n;
			}
			if (IsScript (t) && t.IsSerializable) {
				object n = Activator.CreateInstance (t, true);
				foreach (FieldInfo f in t.GetFields (BindingFlags.Instance | BindingFlags.Public))
					f.SetValue (n, CopyValue (f.GetValue (v), map));
				return n;
			}
			return v;
		}

		// As the engine's serializer does on scene objects: a script's serializable class field is
		// never null and an unset array is empty.
		internal static void FillSerialized (Component c)
		{
			if (!IsScript (c.GetType ()))
				return;
			foreach (FieldInfo f in Fields (c.GetType (), true)) {
				if (f.GetValue (c) != null)
					continue;
				Type t = f.FieldType;
				if (t.IsArray)
					f.SetValue (c, Array.CreateInstance (t.GetElementType (), 0));
				else if (IsScript (t) && t.IsClass && t.IsSerializable && !typeof (Object).IsAssignableFrom (t))
					f.SetValue (c, Activator.CreateInstance (t, true));
			}
		}
	}
}
