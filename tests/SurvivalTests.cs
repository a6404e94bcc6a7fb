/*
 * Each test plays a fresh game through Play, advances time with wait commands and reads back the
 * bars, health values, save keys and shark state. The shark's full health is 150, and only
 * foundations are its targets.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// Survival, death, pause, the shark and the interstitial ad, through the "Game" scene.
public class SurvivalTests
{
	[Fact]
	public void FoodAndDrinkDrainAndTheSeaTakesBreathThenHealth ()
	{
		Play.NewGame ();
		Play.Run ("wait 10");
		// After 10 seconds the food bar reads about 0.985 and the drink bar about 0.975, so drink
		// drains faster.
		Assert.InRange (Play.Get<Image> ("Canvas/Food").fillAmount, 0.98f, 0.99f);
		Assert.InRange (Play.Get<Image> ("Canvas/Drink").fillAmount, 0.97f, 0.98f);
		// At y -1 the player is under water: the breath bar shows, jump is hidden, and after nine
		// more seconds health has dropped.
		Play.Run ("move 0 -1 3", "wait 0.1");
		Assert.True (Play.Get<Image> ("Canvas/Breath").enabled);
		Assert.False (Play.Find ("Canvas/Jump").activeSelf);
		Play.Run ("wait 9");
		Assert.True (Play.Player.currHp < 100);
		// At y -0.5 jump shows again, and back on the raft the breath bar hides and is refilled to
		// 1.
		Play.Run ("move 0 -0.5 1.8", "wait 0.1");
		Assert.True (Play.Find ("Canvas/Jump").activeSelf);
		Play.Run ("move 0 1.1 0", "wait 1.2");
		Assert.False (Play.Get<Image> ("Canvas/Breath").enabled);
		Assert.Equal (1, Play.Get<Image> ("Canvas/Breath").fillAmount);
	}

	[Fact]
	public void DeathWipesTheSaveAndReturnsToTheMenu ()
	{
		Play.NewGame ();
		Animator end = Play.Get<Animator> ("EndCanvas");
		// Twenty-nine seconds under water end in the Die trigger. Then the menu loads with FL
		// cleared and Continue hidden.
		Play.Run ("move 0 -1 3", "wait 29");
		Assert.Contains ("Die", end.triggers);
		Play.Run ("wait 1.5");
		Assert.Equal ("Menu", SceneManager.GetActiveScene ().name);
		Assert.Equal (0, PlayerPrefs.GetInt ("FL"));
		Assert.False (Play.Find ("Canvas/Menu/Continue").activeSelf);
	}

	[Fact]
	public void PauseResumesOrGoesToTheMenuKeepingTheSave ()
	{
		Play.NewGame ();
		Play.Run ("tap Canvas/MenuBtn");
		Assert.False (Play.Get<Canvas> ("Canvas").enabled);
		Assert.True (Play.Find ("EndCanvas/Pause").activeSelf);
		// Pause disables the game canvas, so its buttons refuse taps and the inventory stays
		// closed.
		Assert.Contains ("can't be tapped now", Play.Run ("tap Canvas/InventoryBtn"));
		Assert.False (Play.Get<CanvasController> ("Canvas").open);
		Play.Run ("tap EndCanvas/Pause/No");
		Assert.True (Play.Get<Canvas> ("Canvas").enabled);
		Assert.False (Play.Find ("EndCanvas/Pause").activeSelf);
		// Yes on pause plays Die too, but the save is kept, so Continue shows in the menu.
		Play.Run ("tap Canvas/MenuBtn", "tap EndCanvas/Pause/Yes");
		Assert.Contains ("Die", Play.Get<Animator> ("EndCanvas").triggers);
		Play.Run ("wait 1.1");
		Assert.Equal ("Menu", SceneManager.GetActiveScene ().name);
		Assert.True (Play.Find ("Canvas/Menu/Continue").activeSelf);
	}

	[Fact]
	public void TheInterstitialIsAskedForOnceAfter160Seconds ()
	{
		Play.NewGame ();
		Assert.DoesNotContain ("postShowInterstitial", Play.Run ("wait 155"));
		// The ad call must not come within 155 seconds, and must come exactly once in the next
		// 100.
		Assert.Single (Regex.Matches (Play.Run ("wait 100"), "postShowInterstitial"));
	}

	[Fact]
	public void TheSpearHurtsTheShark ()
	{
		Play.NewGame (true);
		Play.Craft ("Tools", "Spear");
		Play.Equip (3);
		SharkController shark = Play.Get<SharkController> ("Shark");
		Play.Run ("move 12 -1.2 -2.5", "look Shark", "wait 0.1");
		Assert.Equal ("Attack!", Play.Get<Text> ("Canvas/Info").text);
		Play.Run ("press Attack", "release Attack", "wait 0.5");
		// One spear hit takes the shark from 150 to between 140 and 145.
		Assert.InRange (shark.currHp, 140, 145);
	}

	[Fact]
	public void TheSharkHuntsOnlyFoundationsAndStopsWhenItsTargetBreaks ()
	{
		Play.NewGame ();
		BuildingController[] raft = { Play.Get<BuildingController> ("Foundation0"), Play.Get<BuildingController> ("Foundation1"), Play.Get<BuildingController> ("Foundation2") };
		raft [0].name = "Wall";
		raft [1].name = "Wall";
		// With two foundations renamed, Foundation2 is the only target. It is untouched at 185
		// seconds, then bitten until destroyed, which makes it test false. Its save id becomes -1,
		// and the shark then dives below -10.
		Play.Run ("wait 185");
		Assert.Equal (100, raft [2].currHp);
		for (int i = 0; i < 200 && raft [2]; i++)
			Play.Run ("wait 1");
		Assert.False (raft [2]);
		Assert.Equal (new[] { 100f, 100f }, new[] { raft [0].currHp, raft [1].currHp });
		Assert.Equal (-1, PlayerPrefs.GetInt ("b:2_id"));
		Play.Run ("wait 4");
		Assert.True (Play.Find ("Shark").transform.position.y < -10);
	}

	[Fact]
	public void ASharkThatBreaksOffStopsBitingAndDivesWhereItIs ()
	{
		Play.NewGame ();
		SharkController shark = Play.Get<SharkController> ("Shark");
		BuildingController[] raft = { Play.Get<BuildingController> ("Foundation0"), Play.Get<BuildingController> ("Foundation1"), Play.Get<BuildingController> ("Foundation2") };
		Play.Run ("wait 180");
		// The loop waits until any foundation is bitten, then chips at the shark until it starts
		// sinking. Its dive may drift at most 0.45 sideways per unit of depth, and the raft takes
		// no more damage after that.
		for (int i = 0; i < 200 && System.Array.TrueForAll (raft, b => b.currHp == 100); i++)
			Play.Run ("wait 1");
		Vector3 spot = shark.transform.position;
		for (int i = 0; i < 1000 && shark.transform.position.y >= spot.y; i++) {
			shark.OnGetDamage (0.01f);
			Play.Run ("wait 0.02");
		}
		float[] hp = System.Array.ConvertAll (raft, b => b.currHp);
		while (shark.transform.position.y > -10)
			Play.Run ("wait 0.02");
		Vector3 dive = shark.transform.position - spot;
		Assert.InRange (new Vector3 (dive.x, 0, dive.z).magnitude / -dive.y, 0, 0.45f);
		Play.Run ("wait 4");
		Assert.Equal (hp, System.Array.ConvertAll (raft, b => b.currHp));
	}

	[Fact]
	public void AKilledSharkGivesMeatDivesAndComesBackWhole ()
	{
		Play.NewGame ();
		SharkController shark = Play.Get<SharkController> ("Shark");
		Play.Run ("wait 10");
		// A kill gives 3 to 6 meat (item 24), and later hits give none. The shark sinks below -9.9
		// with its skin hidden and returns 20 seconds later at 150 hp.
		shark.OnGetDamage (200);
		int meat = Play.Count (24);
		Assert.InRange (meat, 3, 6);
		Play.Run ("wait 0.5");
		shark.OnGetDamage (10);
		Assert.Equal (meat, Play.Count (24));
		float deepest = 0;
		for (int i = 0; i < 1500 && shark.skin.enabled; i++) {
			Play.Run ("wait 0.02");
			deepest = System.Math.Min (deepest, shark.transform.position.y);
		}
		Assert.True (deepest < -9.9f);
		Assert.False (shark.skin.enabled);
		Play.Run ("wait 20");
		Assert.Equal (150, shark.currHp);
		Assert.True (shark.skin.enabled);
	}
}
