// Stand-in for the engine's add-ons: the ad service (UnityEngine.Advertisements), the on-screen
// buttons (UnityStandardAssets.CrossPlatformInput) and the waypoint circuit and tracker
// (UnityStandardAssets.Utility). No ad service is reached here: an ad counts as ready and shown.
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine.Advertisements
{
	public enum ShowResult
	{
		Failed,
		Skipped,
		Finished
	}

	public static class Advertisement
	{
		public static bool IsReady ()
		{
			return true;
		}
	}
}

namespace UnityStandardAssets.CrossPlatformInput
{
	// Down and up answer true for the one frame after the host presses or releases a button.
	public static class CrossPlatformInputManager
	{
		static HashSet<string> down = new HashSet<string> (), up = new HashSet<string> ();

		public static void SetButtonDown (string name)
		{
			down.Add (name);
		}

		public static void SetButtonUp (string name)
		{
			up.Add (name);
		}

		public static bool GetButtonDown (string name)
		{
			return down.Contains (name);
		}

		public static bool GetButtonUp (string name)
		{
			return up.Contains (name);
		}

		internal static void EndFrame ()
		{
			down.Clear ();
			up.Clear ();
		}
	}
}

namespace UnityStandardAssets.Utility
{
	public class WaypointCircuit : MonoBehaviour
	{
		public Transform[] waypoints;
	}

	// Keeps target on the current waypoint and moves it on when this object comes near.
	public class WaypointProgressTracker : MonoBehaviour
	{
		public Transform target;
		public float reachDistance = 3;
		WaypointCircuit _circuit;
		int index;

		public WaypointCircuit circuit {
			get { return _circuit; }
			set { _circuit = value; Place (); }
		}

		void Start ()
		{
			if (target == null)
				target = new GameObject (name + " Waypoint Target").transform;
			Place ();
		}

		void Place ()
		{
			if (target != null && _circuit != null && _circuit.waypoints.Length > 0)
				target.position = _circuit.waypoints [index % _circuit.waypoints.Length].position;
		}

		void Update ()
		{
			if (_circuit != null && Vector3.Distance (transform.position, target.position) < reachDistance) {
				index++;
				Place ();
			}
		}
	}
}
