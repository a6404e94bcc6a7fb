/*
 * Each test starts the Menu scene from a prepared save text, where FL marks an existing save and
 * FU another flag. It then checks the menu's buttons, its question dialog and the scene that
 * loads.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MenuTests
{
	[Fact]
	public void NewGameWithoutSaveLoadsTheGameAtOnceAndWipesNothing ()
	{
		// Without FL, Continue is hidden and New game loads Game without asking, leaving FU at 1.
		Play.Start ("FU=1\n");
		Assert.False (Play.Find ("Canvas/Menu/Continue").activeSelf);
		Play.Run ("tap Canvas/Menu/New game");
		Assert.False (Play.Find ("Canvas/Question").activeSelf);
		Play.Run ("wait 1");
		Assert.Equal ("Game", SceneManager.GetActiveScene ().name);
		Assert.Equal (1, PlayerPrefs.GetInt ("FU"));
	}

	[Fact]
	public void WithASaveContinueShowsAndTheRatingQuestionComesOnce ()
	{
		// With a save, the question shows at start and Yes opens a link. After a visit to the game
		// and back through pause, the question no longer shows.
		Play.Start ("FL=1\n");
		Assert.True (Play.Find ("Canvas/Menu/Continue").activeSelf);
		Assert.True (Play.Find ("Canvas/Question").activeSelf);
		Assert.Contains ("OpenURL", Play.Run ("tap Canvas/Question/Yes"));
		Assert.True (Play.Find ("Canvas/Menu").activeSelf);
		Play.Run ("tap Canvas/Menu/Continue", "wait 1", "tap MenuBtn", "tap EndCanvas/Pause/Yes", "wait 2");
		Assert.Equal ("Menu", SceneManager.GetActiveScene ().name);
		Assert.False (Play.Find ("Canvas/Question").activeSelf);
	}

	[Fact]
	public void NewGameOverASaveAsksAndYesWipesIt ()
	{
		Play.Start ("FL=1\nFU=1\nHP=20\n");
		// Over a save, New game asks first. No returns to the menu, and Yes resets HP and FU to
		// their defaults.
		Play.Run ("tap Canvas/Menu/New game");
		Assert.True (Play.Find ("Canvas/Question").activeSelf);
		Play.Run ("tap Canvas/Question/No");
		Assert.True (Play.Find ("Canvas/Menu").activeSelf);
		Play.Run ("tap Canvas/Menu/New game", "tap Canvas/Question/Yes", "wait 1");
		Assert.Equal ("Game", SceneManager.GetActiveScene ().name);
		Assert.Equal (100f, PlayerPrefs.GetFloat ("HP", 100));
		Assert.Equal (0, PlayerPrefs.GetInt ("FU"));
	}

	[Fact]
	public void QuitAsksThenEndsTheProgram ()
	{
		Play.Start ();
		// Quit only asks, and the program ends on Yes.
		Play.Run ("tap Canvas/Menu/Quit");
		Assert.False (Application.quitting);
		Play.Run ("tap Canvas/Question/Yes");
		Assert.True (Application.quitting);
	}

	[Fact]
	public void TheMenuSharkSwimsItsCircuit ()
	{
		Play.Start ();
		Vector3 start = Play.Find ("Shark").transform.position;
		Play.Run ("wait 15");
		Assert.NotEqual (start, Play.Find ("Shark").transform.position);
	}
}
