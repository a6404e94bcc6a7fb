using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

// Runs the program in-process as its start does: a save file of the test's own, the "Menu" scene,
// then typed commands, one frame after each; returns what the program printed.
public static class Play
{
	public static string Start (string prefs = "")
	{
		string path = Path.GetTempFileName ();
		File.WriteAllText (path, prefs);
		PlayerPrefs.Open (path);
		Application.quitting = false;
		return Capture (Program.Start);
	}

	public static string Run (params string[] commands)
	{
		return Capture (() => {
			foreach (string c in commands)
				Program.Run (c);
		});
	}

	// A new game, with the hook in slot 0.
	public static void NewGame ()
	{
		Start ();
		Run ("tap Canvas/Menu/New game", "wait 1");
	}

	static string Capture (Action a)
	{
		StringWriter w = new StringWriter ();
		TextWriter old = Console.Out;
		Console.SetOut (w);
		try {
			a ();
		} finally {
			Console.SetOut (old);
		}
		return w.ToString ();
	}

	public static GameObject Find (string path)
	{
		return Engine.Find (path);
	}

	public static T Get<T> (string path)
	{
		return Engine.Find (path).GetComponent<T> ();
	}
}
