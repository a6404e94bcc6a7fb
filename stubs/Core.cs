// Stand-in for the engine's object model (Object, GameObject, Component, Behaviour, MonoBehaviour,
// Transform, RectTransform): the engine is not on these machines and no registry serves it.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		internal string objectName;
		internal bool destroyed;

		public string name {
			get { Component c = this as Component; return c != null && c.owner != null ? c.owner.objectName : objectName; }
			set { Component c = this as Component; if (c != null && c.owner != null) c.owner.objectName = value; else objectName = value; }
		}

		internal virtual bool IsAlive ()
		{
			return !destroyed;
		}

		// A destroyed object, and a component never added to an object, equal null.
		public static bool operator == (Object a, Object b)
		{
			bool an = (object)a == null || !a.IsAlive ();
			bool bn = (object)b == null || !b.IsAlive ();
			if (an || bn)
				return an && bn;
			return ReferenceEquals (a, b);
		}

		public static bool operator != (Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool (Object o)
		{
			return (object)o != null && o.IsAlive ();
		}

		public override bool Equals (object o)
		{
			return ReferenceEquals (this, o);
		}

		public override int GetHashCode ()
		{
			return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode (this);
		}

		public static T Instantiate<T> (T original) where T : Object
		{
			return Engine.Instantiate (original, null, null);
		}

		public static T Instantiate<T> (T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return Engine.Instantiate (original, position, rotation);
		}

		public static void Destroy (Object obj)
		{
			Engine.Destroy (obj);
		}
	}

	public sealed class GameObject : Object
	{
		public string tag = "Untagged";
		internal bool selfActive = true;
		public bool activeSelf { get { return selfActive; } }
		internal bool prefab;
		internal readonly List<Component> components = new List<Component> ();
		Transform _transform;

		public GameObject (string name, params Type[] components)
		{
			objectName = name;
			bool rect = Array.IndexOf (components, typeof (RectTransform)) >= 0;
			_transform = rect ? new RectTransform () : new Transform ();
			Attach (_transform);
			Engine.Register (this);
			foreach (Type t in components)
				if (t != typeof (RectTransform))
					AddComponent (t);
		}

		public Transform transform { get { return _transform; } }

		public GameObject gameObject { get { return this; } }

		public bool activeInHierarchy {
			get { return selfActive && (_transform.parent == null || _transform.parent.gameObject.activeInHierarchy); }
		}

		void Attach (Component c)
		{
			c.owner = this;
			components.Add (c);
		}

		public T AddComponent<T> () where T : Component
		{
			return (T)AddComponent (typeof (T));
		}

		public Component AddComponent (Type t)
		{
			Component c = (Component)Activator.CreateInstance (t, true);
			Attach (c);
			Engine.FillSerialized (c);
			if (!prefab && activeInHierarchy && !Engine.building)
				Engine.Awaken (this);
			return c;
		}

		public T GetComponent<T> ()
		{
			foreach (Component c in components)
				if (c is T && !c.destroyed)
					return (T)(object)c;
			return default (T);
		}

		public T[] GetComponents<T> ()
		{
			List<T> list = new List<T> ();
			foreach (Component c in components)
				if (c is T && !c.destroyed)
					list.Add ((T)(object)c);
			return list.ToArray ();
		}

		public T GetComponentInChildren<T> ()
		{
			if (!activeInHierarchy)
				return default (T);
			T found = GetComponent<T> ();
			if (found != null)
				return found;
			foreach (Transform child in _transform.children) {
				found = child.gameObject.GetComponentInChildren<T> ();
				if (found != null)
					return found;
			}
			return default (T);
		}

		public T GetComponentInParent<T> ()
		{
			for (Transform t = _transform; t != null; t = t.parent) {
				T found = t.gameObject.GetComponent<T> ();
				if (found != null)
					return found;
			}
			return default (T);
		}

		public T[] GetComponentsInChildren<T> ()
		{
			List<T> list = new List<T> ();
			Collect (list);
			return list.ToArray ();
		}

		void Collect<T> (List<T> list)
		{
			if (!activeInHierarchy)
				return;
			foreach (Component c in components)
				if (c is T && !c.destroyed)
					list.Add ((T)(object)c);
			foreach (Transform child in _transform.children)
				child.gameObject.Collect (list);
		}

		public void SetActive (bool value)
		{
			if (selfActive == value)
				return;
			selfActive = value;
			if (value && activeInHierarchy && !prefab && !Engine.building)
				Engine.Awaken (this);
			if (!value)
				Engine.StopInactiveCoroutines ();
		}

		/// <summary>
		/// A plain string comparison. Unity reports an error for a tag that is not defined, and
		/// this stub just answers false.
		/// </summary>
		public bool CompareTag (string t)
		{
			return tag == t;
		}

		public void SendMessage (string methodName)
		{
			bool found = false;
			foreach (Component c in components.ToArray ())
				if (c is MonoBehaviour && !c.destroyed)
					found |= Engine.Call (c, methodName) != Engine.Missing;
			if (!found)
				Debug.LogError ("SendMessage " + methodName + " has no receiver on " + name);
		}

		public static GameObject FindGameObjectWithTag (string tag)
		{
			// A tag that is not defined gives null in this stub, unlike Unity, which throws.
			foreach (GameObject go in Engine.Objects)
				if (go.tag == tag && go.activeInHierarchy)
					return go;
			return null;
		}
	}

	public class Component : Object
	{
		internal GameObject owner;
		internal bool awakened, started;

		internal override bool IsAlive ()
		{
			return !destroyed && owner != null && !owner.destroyed;
		}

		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner == null ? null : owner.transform; } }

		public T GetComponent<T> () { return owner.GetComponent<T> (); }
		public T GetComponentInChildren<T> () { return owner.GetComponentInChildren<T> (); }
		public T GetComponentInParent<T> () { return owner.GetComponentInParent<T> (); }
		public T[] GetComponentsInChildren<T> () { return owner.GetComponentsInChildren<T> (); }
		public bool CompareTag (string t) { return owner.CompareTag (t); }
		public void SendMessage (string methodName) { owner.SendMessage (methodName); }

		// Called once when the object first becomes active in a loaded scene.
		internal virtual void OnAwake ()
		{
		}
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// A plain field here. In Unity, setting enabled runs OnEnable or OnDisable, and this stub
		/// runs neither.
		/// </summary>
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal override void OnAwake ()
		{
			Engine.Call (this, "Awake");
		}

		public Coroutine StartCoroutine (IEnumerator routine)
		{
			return Engine.StartCoroutine (this, routine);
		}

		public Coroutine StartCoroutine (string methodName, object value = null)
		{
			object routine = value == null ? Engine.Call (this, methodName) : Engine.Call (this, methodName, value);
			return Engine.StartCoroutine (this, (IEnumerator)routine, methodName);
		}

		// Only coroutines started by name stop here, as in the engine.
		public void StopCoroutine (string methodName)
		{
			Engine.StopCoroutine (this, methodName);
		}

		public static void print (object message)
		{
			Debug.Log (message);
		}
	}

	public class Transform : Component
	{
		internal Transform parentT;
		internal readonly List<Transform> children = new List<Transform> ();
		public Vector3 localPosition;
		Vector3 localEuler;
		public Vector3 localScale = Vector3.one;

		public Transform parent { get { return parentT; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild (int index) { return children [index]; }

		public Vector3 localEulerAngles { get { return localEuler; } set { localEuler = value; } }
		public Quaternion localRotation { get { return Quaternion.Euler (localEuler); } set { localEuler = value.eulerAngles; } }

		public Quaternion rotation {
			get { return parentT == null ? localRotation : parentT.rotation * localRotation; }
			set { localRotation = parentT == null ? value : parentT.rotation.Inverse () * value; }
		}

		public Vector3 eulerAngles { get { return parentT == null ? localEuler : rotation.eulerAngles; } set { rotation = Quaternion.Euler (value); } }

		public Vector3 position {
			get { return parentT == null ? localPosition : parentT.TransformPoint (localPosition); }
			set { localPosition = parentT == null ? value : parentT.InverseTransformPoint (value); }
		}

		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 right { get { return rotation * Vector3.right; } }

		internal Vector3 lossyScale { get { return parentT == null ? localScale : Vector3.Scale (parentT.lossyScale, localScale); } }

		public Vector3 TransformPoint (Vector3 p)
		{
			Vector3 v = localPosition + localRotation * Vector3.Scale (localScale, p);
			return parentT == null ? v : parentT.TransformPoint (v);
		}

		public Vector3 InverseTransformPoint (Vector3 w)
		{
			Vector3 v = localRotation.Inverse () * ((parentT == null ? w : parentT.InverseTransformPoint (w)) - localPosition);
			return new Vector3 (Div (v.x, localScale.x), Div (v.y, localScale.y), Div (v.z, localScale.z));
		}

		static float Div (float a, float b)
		{
			return b == 0 ? 0 : a / b;
		}

		public void SetParent (Transform newParent)
		{
			SetParent (newParent, true);
		}

		public void SetParent (Transform newParent, bool worldPositionStays)
		{
			Vector3 pos = position;
			Quaternion rot = rotation;
			if (parentT != null)
				parentT.children.Remove (this);
			parentT = newParent;
			if (newParent != null)
				newParent.children.Add (this);
			if (worldPositionStays) {
				position = pos;
				rotation = rot;
			}
			if (owner.activeInHierarchy && !owner.prefab && !Engine.building)
				Engine.Awaken (owner);
		}

		public void Translate (Vector3 translation)
		{
			position = position + rotation * translation;
		}
	}

	public class RectTransform : Transform
	{
	}
}
