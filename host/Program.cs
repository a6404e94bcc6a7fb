// The start: does the engine's part. It registers the two scenes, loads "Menu", and reads the
// player's touches as typed commands from standard input, running one frame after each.
using System;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

public static class Program
{
	/// <summary>
	/// Reads one command per line until the input ends or a command sets Application.quitting. Each
	/// command runs at once and then advances the engine.
	/// </summary>
	public static void Main (string[] args)
	{
		Start ();
		string line;
		while (!Application.quitting && (line = Console.ReadLine ()) != null)
			Run (line);
	}

	public static void Start ()
	{
		Engine.RegisterScene ("Menu", Scenes.Menu);
		Engine.RegisterScene ("Game", Scenes.Game);
		Engine.Load ("Menu");
	}

	public static void Run (string line)
	{
		string[] w = line.Trim ().Split (new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0)
			return;
		// The argument is the rest of the trimmed line after the first word, with its inner spaces
		// kept. So "tap Menu/New game" gives the path "Menu/New game", and "drag a b" gives "a b"
		// for the messages.
		string arg = w.Length > 1 ? line.Trim ().Substring (w [0].Length).Trim () : "";
		switch (w [0]) {
		case "tap":
			GameObject b = Find (arg);
			// Find has already printed a message when the object is missing. This line reports an
			// object that has no Button, and one whose Click answers false.
			if (b != null && (b.GetComponent<Button> () == null || !b.GetComponent<Button> ().Click ()))
				Console.WriteLine (arg + " can't be tapped now");
			break;
		case "drag":
			// The two paths are taken word by word, so drag needs exactly three words and neither
			// path can contain a space.
			GameObject from = w.Length == 3 ? Find (w [1]) : null, to = w.Length == 3 ? Find (w [2]) : null;
			if (from == null || to == null) {
				Console.WriteLine ("usage: drag PATH PATH");
				break;
			}
			if (!from.activeInHierarchy || !to.activeInHierarchy || Canvas.Hides (from) || Canvas.Hides (to)) {
				Console.WriteLine (arg + " can't be dragged now: not shown");
				break;
			}
			// The mouse position is moved onto the target before any handler runs, so the drag
			// handlers see the drop point.
			Input.mousePosition = to.transform.position;
			// Each drag handler on the source and its children gets a fresh, empty
			// PointerEventData, and then each drop handler on the target and its children gets
			// one, in that order.
			foreach (IDragHandler h in from.GetComponentsInChildren<IDragHandler> ())
				h.OnDrag (new PointerEventData ());
			foreach (IDropHandler h in to.GetComponentsInChildren<IDropHandler> ())
				h.OnDrop (new PointerEventData ());
			break;
		case "press":
			CrossPlatformInputManager.SetButtonDown (arg);
			break;
		case "release":
			CrossPlatformInputManager.SetButtonUp (arg);
			break;
		case "move":
			float x, y, z;
			GameObject player = GameObject.FindGameObjectWithTag ("Player");
			// The Player tag is set only in the Game scene, so in the menu this prints usage.
			// Failures in move, look, wait and on unknown commands return without running a frame.
			// Failures in tap, drag and show break out of the switch, so a frame still runs after
			// them.
			if (w.Length != 4 || player == null || !Number (w [1], out x) || !Number (w [2], out y) || !Number (w [3], out z)) {
				Console.WriteLine ("usage: move X Y Z (in the game)");
				return;
			}
			player.transform.position = new Vector3 (x, y, z);
			break;
		case "look":
			GameObject target = Find (arg);
			if (target == null)
				return;
			if (GameObject.FindGameObjectWithTag ("Player") == null) {
				Console.WriteLine ("look works in the game");
				return;
			}
			Collider box = target.GetComponent<Collider> ();
			Vector3 min, max;
			// The point looked at is the centre of the collider's bounds, or the object's position
			// when it has no enabled collider.
			if (box == null || !box.enabled)
				min = max = target.transform.position;
			else
				box.Bounds (out min, out max);
			Look ((min + max) / 2);
			break;
		case "wait":
			float seconds;
			if (!Number (arg, out seconds)) {
				Console.WriteLine ("usage: wait SECONDS");
				return;
			}
			// The loop runs from 1 up to round(seconds / Engine.Step), and the Engine.Frame after
			// the switch adds one more frame. So if seconds / Step rounds to 5, this loop runs 4
			// frames and the total is 5. A wait that rounds to 0 still runs that one closing
			// frame.
			for (int i = 1; i < Math.Round (seconds / Engine.Step) && !Application.quitting; i++)
				Engine.Frame ();
			break;
		case "show":
			GameObject shown = Find (arg);
			if (shown != null)
				Console.Write (Show (shown, ""));
			break;
		case "quit":
			// Quitting returns before the frame, and the loop in Main then stops reading.
			Application.quitting = true;
			return;
		default:
			Console.WriteLine ("unknown command: " + w [0] + " (tap, drag, press, release, move, look, wait, show, quit)");
			return;
		}
		Engine.Frame ();
	}

	/// <summary>
	/// The invariant culture makes "1.5" parse the same way whatever the machine's locale.
	/// </summary>
	static bool Number (string s, out float value)
	{
		return float.TryParse (s, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
	}

	static GameObject Find (string path)
	{
		GameObject go = path.Length == 0 ? null : Engine.Find (path);
		if (go == null)
			Console.WriteLine ("no object at " + (path.Length == 0 ? "(no path)" : path));
		return go;
	}

	// Turns the player about y and the camera about x so that the camera faces the point.
	static void Look (Vector3 point)
	{
		// The caller has already checked that a Player exists. The yaw is atan2(dx, dz) and the
		// pitch is minus atan2(dy, horizontal distance). A point 1 up and 1 ahead gives d = (0, 1,
		// 1), so the yaw is 0 and the camera's x angle is -45, which tips it upward.
		Transform player = GameObject.FindGameObjectWithTag ("Player").transform;
		Transform cam = Camera.main.transform;
		Vector3 d = point - cam.position;
		double flat = Math.Sqrt (d.x * d.x + d.z * d.z);
		player.eulerAngles = new Vector3 (0, (float)(Math.Atan2 (d.x, d.z) * 180 / Math.PI), 0);
		cam.localEulerAngles = new Vector3 ((float)(-Math.Atan2 (d.y, flat) * 180 / Math.PI), 0, 0);
	}

	/// <summary>
	/// Prints one line per object and then recurses into the children, adding two spaces of indent
	/// for each level.
	/// </summary>
	public static string Show (GameObject go, string indent)
	{
		StringBuilder s = new StringBuilder ();
		s.Append (indent + go.name + (go.activeInHierarchy ? "" : " (inactive)") + " " + go.transform.position);
		foreach (Text t in go.GetComponents<Text> ())
			s.Append ((t.enabled ? " text " : " text(off) ") + "\"" + t.text + "\"");
		foreach (Image i in go.GetComponents<Image> ())
			s.Append ((i.enabled ? " image " : " image(off) ") + (i.sprite == null ? "none" : i.sprite.name) + (i.fillAmount < 1 ? string.Format (CultureInfo.InvariantCulture, " fill {0:0.00}", i.fillAmount) : "") + (i.color.a < 1 ? string.Format (CultureInfo.InvariantCulture, " alpha {0:0.00}", i.color.a) : ""));
		foreach (Renderer r in go.GetComponents<Renderer> ())
			s.Append ((r.enabled ? " renderer " : " renderer(off) ") + r.material.color);
		foreach (Canvas c in go.GetComponents<Canvas> ())
			s.Append (c.enabled ? " canvas" : " canvas(off)");
		foreach (Button b in go.GetComponents<Button> ())
			s.Append (b.enabled ? " button" : " button(off)");
		s.AppendLine ();
		for (int i = 0; i < go.transform.childCount; i++)
			s.Append (Show (go.transform.GetChild (i).gameObject, indent + "  "));
		return s.ToString ();
	}
}
