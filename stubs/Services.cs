// Stand-in for the engine's services and recorded components (Time, Input, Debug, Application,
// PlayerPrefs, Resources, AndroidJavaClass, scene loading, renderers, particles, audio, animator):
// no art, sound or Android here, so these keep their state and write what they would do to the log.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get { return Engine.Step; } }
		public static float time { get; internal set; }
	}

	public static class Input
	{
		public static Vector3 mousePosition;
	}

	public static class Debug
	{
		public static void Log (object message)
		{
			Console.WriteLine (message);
		}

		public static void LogWarning (object message)
		{
			Console.WriteLine ("Warning: " + message);
		}

		public static void LogError (object message)
		{
			Console.WriteLine ("Error: " + message);
		}
	}

	public static class Application
	{
		public static bool quitting;

		public static void Quit ()
		{
			Debug.Log ("Application.Quit");
			quitting = true;
		}

		public static void OpenURL (string url)
		{
			Debug.Log ("OpenURL " + url);
		}
	}

	// The game's save: a key=value text file at $PLAYERPREFS, else prefs.txt in the working folder.
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;
		static string path;

		public static void Open (string file)
		{
			path = file;
			values = new Dictionary<string, string> ();
			if (File.Exists (path))
				foreach (string line in File.ReadAllLines (path)) {
					int i = line.IndexOf ('=');
					if (i > 0)
						values [line.Substring (0, i)] = line.Substring (i + 1);
				}
		}

		static Dictionary<string, string> Values {
			get {
				if (values == null)
					Open (Environment.GetEnvironmentVariable ("PLAYERPREFS") ?? "prefs.txt");
				return values;
			}
		}

		static void Save ()
		{
			List<string> lines = new List<string> ();
			foreach (KeyValuePair<string, string> kv in values)
				lines.Add (kv.Key + "=" + kv.Value);
			File.WriteAllLines (path, lines);
		}

		static void Set (string key, string value)
		{
			Values [key] = value;
			Save ();
		}

		public static int GetInt (string key, int defaultValue = 0)
		{
			string v;
			int r;
			return Values.TryGetValue (key, out v) && int.TryParse (v, NumberStyles.Integer, CultureInfo.InvariantCulture, out r) ? r : defaultValue;
		}

		public static float GetFloat (string key, float defaultValue = 0)
		{
			string v;
			float r;
			return Values.TryGetValue (key, out v) && float.TryParse (v, NumberStyles.Float, CultureInfo.InvariantCulture, out r) ? r : defaultValue;
		}

		public static void SetInt (string key, int value)
		{
			Set (key, value.ToString (CultureInfo.InvariantCulture));
		}

		public static void SetFloat (string key, float value)
		{
			Set (key, value.ToString ("R", CultureInfo.InvariantCulture));
		}

		public static void DeleteKey (string key)
		{
			if (Values.Remove (key))
				Save ();
		}

		public static void DeleteAll ()
		{
			Values.Clear ();
			Save ();
		}
	}

	// The art is missing: every sprite is a blank placeholder named after its path.
	public static class Resources
	{
		public static T Load<T> (string path) where T : Object, new()
		{
			return new T { name = path };
		}
	}

	public class AndroidJavaClass
	{
		string className;

		public AndroidJavaClass (string className)
		{
			this.className = className;
		}

		public void CallStatic (string methodName, params object[] args)
		{
			Debug.Log ("AndroidJavaClass " + className + "." + methodName);
		}
	}

	public class Sprite : Object
	{
	}

	public class AudioClip : Object
	{
	}

	public class Material : Object
	{
		public Color color = Color.white;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material _material;

		public Material material {
			get { return _material ?? (_material = new Material ()); }
			set { _material = value; }
		}
	}

	public class LineRenderer : Renderer
	{
		public Vector3[] positions = new Vector3[2];

		public void SetPosition (int index, Vector3 position)
		{
			positions [index] = position;
		}
	}

	public class SkinnedMeshRenderer : Renderer
	{
	}

	// Plays for its duration unless it loops; one made active plays at once.
	public class ParticleSystem : Component
	{
		public float duration = 1;
		public bool loop;
		public bool playOnAwake = true;
		bool playing;
		float startTime;

		internal override void OnAwake ()
		{
			if (playOnAwake)
				Play ();
		}

		public bool isPlaying { get { return playing && (loop || Time.time < startTime + duration); } }

		public void Play ()
		{
			playing = true;
			startTime = Time.time;
		}

		public void Stop ()
		{
			playing = false;
		}
	}

	public class AudioSource : Behaviour
	{
		public bool isPlaying;
		public AudioClip lastClip;

		public void PlayOneShot (AudioClip clip)
		{
			lastClip = clip;
		}

		public void Play ()
		{
			isPlaying = true;
		}

		public void Stop ()
		{
			isPlaying = false;
		}
	}

	// Records triggers and bools. An animation event that the scene gives a trigger is sent as a
	// message when the trigger is set.
	public class Animator : Behaviour
	{
		public List<string> triggers = new List<string> ();
		public Dictionary<string, bool> bools = new Dictionary<string, bool> ();
		public Dictionary<string, string> events = new Dictionary<string, string> ();

		public void SetTrigger (string name)
		{
			triggers.Add (name);
			string message;
			if (events.TryGetValue (name, out message))
				SendMessage (message);
		}

		public void SetBool (string name, bool value)
		{
			bools [name] = value;
		}
	}

	public class Canvas : Behaviour
	{
		// The engine neither draws nor sends touches to what is under a disabled canvas.
		internal static bool Hides (GameObject go)
		{
			for (Transform t = go.transform; t != null; t = t.parent)
				if (t.GetComponent<Canvas> () != null && !t.GetComponent<Canvas> ().enabled)
					return true;
			return false;
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
	}

	public static class SceneManager
	{
		// The scene changes at the end of the frame.
		public static void LoadScene (string sceneName)
		{
			Engine.LoadScene (sceneName);
		}

		public static Scene GetActiveScene ()
		{
			return new Scene { name = Engine.activeScene };
		}
	}
}
