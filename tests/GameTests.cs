/*
 * Plays the scene that Host.Build makes, driving it through Host.Command and reading back the
 * hero's position, the menus, PlayerPrefs and what the game prints. The constructor gives each
 * test a fresh persistentDataPath and scene and captures Console, so ad, score and sound lines can
 * be asserted on. Put and Crash place pooled objects in the hero's lane; most tests first wait 2.1
 * s for the intro before steering or placing anything.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test plays the scene that example/ builds, with its own persistentDataPath and no traffic
/// unless it asks for some.
/// </summary>
public class GameTests {

	readonly StringWriter Output = new StringWriter ();

	public GameTests()
	{
		Application.persistentDataPath = Directory.CreateTempSubdirectory ().FullName;
		Console.SetOut (Output);
		Host.Build ();
		// At 1000 s no spawn falls inside any test here, so only what a test puts on the road is
		// there.
		Host.Game._MasterGenerator.SpawnInterval = 1000;
	}

	static Vector3 HeroAt { get { return Host.CurrentHero ().transform.position; } }
	static Transform Road { get { return Host.Game._MasterGenerator.Lane (); } }

	// Puts a pooled car or coin on the road in the hero's lane, distance ahead.
	static GameObject Put(string name, float distance)
	{
		var go = Graveyard.Instance ().Resurrect (name);
		go.transform.parent = Road;
		go.transform.position = HeroAt + new Vector3 (0, 0, distance);
		go.GetComponent<Car> ()?.Run (Host.Game._MasterGenerator.WorldBounds, Host.Game._MasterGenerator.Speed);
		return go;
	}

	/// <summary>
	/// The tests rely on a car placed three units ahead reaching the hero within 0.2 s.
	/// </summary>
	static void Crash()
	{
		Put ("Car", 3);
		Host.Command ("wait 0.2");
	}

	[Fact]
	public void RunStartsAtStartPointAndReachesEndPointInTwoSeconds()
	{
		Assert.Equal (-5, HeroAt.z);
		Host.Command ("wait 1.5");
		// A straight two-second run from -5 to 0 is at -5 + 5 × 1.5 / 2 = -1.25 after 1.5 s.
		Assert.Equal (-1.25, HeroAt.z, 2);
		Assert.Equal ("1", GameObject.FindGameObjectWithTag ("IngameScoreText").GetComponent<Text> ().text);
		Host.Command ("wait 0.5");
		Assert.Equal (0, HeroAt.z, 3);
	}

	[Fact]
	public void SteeringWaitsForTheIntroThenMovesOneLaneClamped()
	{
		foreach (var command in new [] { "left", "right", "right", "wait 2.1" }) {
			Host.Command (command);
		}
		Assert.Equal (0, HeroAt.x);
		// left adds one to x and right subtracts one, held between -1 and 1.
		foreach (var (command, x) in new [] { ("left", 1f), ("left", 1f), ("right", 0f), ("right", -1f), ("right", -1f) }) {
			Host.Command (command);
			Host.Command ("wait 0.3");
			Assert.Equal (x, HeroAt.x, 3);
		}
	}

	[Fact]
	public void JumpRisesLandsAndCannotRepeatInTheAir()
	{
		Host.Command ("wait 2.1");
		Host.Command ("jump");
		Host.Command ("wait 0.2");
		Assert.True (HeroAt.y > 1);
		// This second jump comes while still in the air and must not extend the flight: 0.8 s
		// after the first, the hero is back on the ground.
		Host.Command ("jump");
		Host.Command ("wait 0.6");
		Assert.Equal (0, HeroAt.y);
	}

	[Fact]
	public void TouchedCoinIsDestroyedAndTheCrashAddsItToTheWallet()
	{
		Host.Command ("wait 2.1");
		Put ("Coin", 2);
		Host.Command ("wait 0.5");
		// The touched coin is destroyed, which detaches it from the road at the frame's end.
		Assert.Equal (0, Road.childCount);
		Crash ();
		Assert.Equal (1, PlayerPrefs.GetInt ("Coins"));
	}

	[Fact]
	public void CrashEndsTheRunAndShowsGameOverASecondLater()
	{
		PlayerPrefs.SetInt ("BestScore", 99);
		Host.Command ("wait 2.1");
		var parked = Put ("ParkedCar", 60);
		Crash ();
		var parkedZ = parked.transform.position.z;
		Host.Command ("wait 0.8");
		Assert.False (Host.CurrentHero ().GetComponent<HeroController> ().enabled);
		Assert.False (Host.Game._MasterGenerator.enabled || Host.Game._LaneGenerator.enabled);
		Assert.Equal (parkedZ, parked.transform.position.z);
		// LastScore is written, while the lower score leaves BestScore at 99.
		Assert.Equal (2, PlayerPrefs.GetInt ("LastScore"));
		Assert.Equal (99, PlayerPrefs.GetInt ("BestScore"));
		// One second after the car was placed the menu is still hidden; 0.2 s later it shows.
		Assert.False (Host.Game._MenuController.GameOverMenu.activeSelf);
		Host.Command ("wait 0.2");
		Assert.True (Host.Game._MenuController.GameOverMenu.activeSelf);
		Assert.Contains ("ad shown: interstitial", Output.ToString ());
	}

	[Fact]
	public void NoInterstitialOnceAdsAreRemoved()
	{
		AdManager.RemoveAd ();
		Host.Command ("wait 2.1");
		Crash ();
		Assert.Contains ("score report: 2", Output.ToString ());
		Assert.DoesNotContain ("ad shown", Output.ToString ());
	}

	[Fact]
	public void TrafficFillsTheLanesBuriesWhatLeavesAndRestartClearsTheRoad()
	{
		Host.Command ("wait 2.1");
		// At x = 50 the hero is far outside every lane, so no spawned car can hit it.
		Host.CurrentHero ().transform.position = new Vector3 (50, 0, 0);
		var generator = Host.Game._MasterGenerator;
		generator.PrefabNames = new [] { "Car" };
		generator.SpawnInterval = 0.05f;
		Host.Command ("wait 2");
		generator.enabled = false;
		Host.Command ("wait 1");
		var cars = Enumerable.Range (0, Road.childCount).Select (Road.GetChild).ToList ();
		// Two seconds at 0.05 s give about forty spawns, enough for Random.Range(-1, 2) to have
		// used every lane.
		Assert.Equal (new [] { -1f, 0f, 1f }, cars.Select (car => car.position.x).Distinct ().OrderBy (x => x));
		Assert.Contains (cars, car => !car.gameObject.activeSelf);
		Assert.Contains (Graveyard.Instance ().Resurrect ("Car").transform, cars);
		generator.Restart ();
		Assert.DoesNotContain (cars, car => car.gameObject.activeSelf);
	}

	[Fact]
	public void CharactersAreSortedAndOnlyUnlockedOnesPlay()
	{
		var characters = CharactersProvider.Characters ();
		Assert.Equal (new [] { "runner", "robot", "ninja" }, characters.Select (c => c.uniqueId));
		Assert.Equal (new [] { "runner" }, CharactersProvider.UnlockedCharacters ());
		// An unknown id falls back to the first character.
		Assert.Equal ("runner", CharactersProvider.CharacterById ("nobody").uniqueId);
		Host.Command ("use robot");
		Assert.Equal ("runner", CharactersProvider.ActiveCharacterInfo ().uniqueId);
		CharactersProvider.UnlockCharacter (characters [1]);
		CharactersProvider.UnlockCharacter (characters [1]);
		Assert.Equal (new [] { "runner", "robot" }, CharactersProvider.UnlockedCharacters ());
		Host.Command ("use robot");
		Host.Command ("restart");
		// Restart builds the hero from the robot's prefab, so the clone is named after it.
		Assert.Equal ("Robot(Clone)", Host.CurrentHero ().name);
	}

	[Fact]
	public void AdsStartFromTheDataAndOnlyIndexOneShowsARewardedVideo()
	{
		Assert.True (Advertisement.isReady ());
		var before = Output.ToString ();
		AdManager.Instance ().ShowRewardVideo (0);
		// Index 0 prints nothing, so the output is unchanged.
		Assert.Equal (before, Output.ToString ());
		AdManager.Instance ().ShowRewardVideo (1);
		Assert.Contains ("ad shown: rewardedVideoZone", Output.ToString ());
	}

	[Fact]
	public void ExplodeEnablesFirstThenDisablesAndSkipsNulls()
	{
		var explosive = Host.CurrentHero ().GetComponent<Explosive> ();
		var off = new GameObject ("Off");
		off.SetActive (false);
		var both = new GameObject ("Both");
		// both is enabled and then disabled, so it ends inactive only if enabling runs first; the
		// nulls must be skipped.
		explosive.EnableOnExplosive = new [] { off, null, both };
		explosive.DisableOnExplosive = new [] { null, both };
		explosive.Explode ();
		Assert.True (off.activeSelf);
		Assert.False (both.activeSelf);
	}
}
