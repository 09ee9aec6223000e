// The host's part, which Unity plays in the game: it builds what the scene and its prefabs hold, plays
// the frames and turns typed commands into the button presses that GameController takes.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Host {

	/// <summary>
	/// Set by Build; Command and Status read it, so Build must run before either.
	/// </summary>
	public static GameController Game;

	public static void Main()
	{
		Build ();
		// ReadLine gives null at the end of input, which ends the loop; each line's reply, a
		// status line or the usage text, is printed.
		for (string line; (line = Console.ReadLine ()) != null;) {
			Console.WriteLine (Command (line));
		}
	}

	public static void Build()
	{
		// NewScene drops every object of a former scene, so Build can run again, as each test
		// does.
		Engine.NewScene ();
		foreach (var character in CharactersProvider.Characters ()) {
			// Every character's prefab name builds the same hero; only the clone's name, taken
			// from that prefab name, differs.
			Resources.Prefabs [character.prefabName] = Hero;
		}
		Resources.Prefabs ["Car"] = () => Car (true);
		Resources.Prefabs ["ParkedCar"] = () => Car (false);
		Resources.Prefabs ["Coin"] = () => Thing ("Coin").AddComponent<Coin> ().gameObject;

		var road = new GameObject ("Road").AddComponent<LaneGenerator> ();
		road.transform.position = new Vector3 (0, 0, -10);
		// Once LaneGenerator.Restart lays out these eight pieces, they run from z = -10 to 60 at
		// the default PieceLength of 10.
		for (int i = 0; i < 8; i++) {
			new GameObject ("RoadPiece").transform.parent = road.transform;
		}
		var traffic = new GameObject ("Traffic").AddComponent<MasterGenerator> ();
		traffic.PrefabNames = new [] { "Car", "ParkedCar", "Coin" };
		// The bounds reach from z = -15 to 65: spawns at z = 60 start inside, and a coin, whose
		// box is 1 deep, is buried once its centre drops below z = -15.5.
		traffic.WorldBounds = new Bounds (new Vector3 (0, 0, 25), new Vector3 (10, 10, 80));
		var menus = new GameObject ("Menus").AddComponent<MenuNavigation> ();
		menus.IngameMenu = new GameObject ("IngameMenu");
		menus.GameOverMenu = new GameObject ("GameOverMenu");
		new GameObject ("Graveyard").AddComponent<Graveyard> ();
		var sound = new GameObject ("SoundManager").AddComponent<SoundManager> ();
		sound.MusicSource = sound.gameObject.AddComponent<AudioSource> ();
		sound.SFXSource = sound.gameObject.AddComponent<AudioSource> ();
		sound.CarSFXSource = sound.gameObject.AddComponent<AudioSource> ();
		new GameObject ("AdManager").AddComponent<AdManager> ();
		new GameObject ("Social").AddComponent<SocialComponent> ().LeaderboardId = "best_distance";
		// The hero starts at StartPoint, z = -5; EndPoint stays at the origin.
		new GameObject ("StartPoint") { tag = "StartPoint" }.transform.position = new Vector3 (0, 0, -5);
		new GameObject ("EndPoint") { tag = "EndPoint" };
		new GameObject ("Score") { tag = "IngameScoreText" }.AddComponent<Text> ();

		// GameController is made last, and its fields are filled before Frame(0) runs the Starts.
		Game = new GameObject ("GameController") { tag = "GameController" }.AddComponent<GameController> ();
		Game._LaneGenerator = road;
		Game._MasterGenerator = traffic;
		Game._MenuController = menus;
		// The scene loads: the Starts run.
		Engine.Frame (0);
	}

	static GameObject Thing(string name)
	{
		var go = new GameObject (name);
		// A 0.8-wide box: Bounds.Intersects needs |dx| × 2 ≤ 0.8 + 0.8, so things one lane apart
		// (dx = 1) never touch.
		go.AddComponent<Collider> ().size = new Vector3 (0.8f, 1, 1);
		return go;
	}

	static GameObject Car(bool isMoving)
	{
		var car = Thing ("Car").AddComponent<Car> ();
		car.isMoving = isMoving;
		// Facing the hero.
		car.transform.forward = new Vector3 (0, 0, -1);
		return car.gameObject;
	}

	static GameObject Hero()
	{
		var hero = Thing ("Hero");
		hero.tag = "Player";
		// Collide only pairs colliders where one side has a Rigidbody, so this makes the hero's
		// overlaps count.
		hero.AddComponent<Rigidbody> ();
		hero.AddComponent<HeroController> ();
		var explosive = hero.AddComponent<Explosive> ();
		explosive.DisableOnExplosive = new [] { Child (hero, "Body", true) };
		explosive.EnableOnExplosive = new [] { Child (hero, "Explosion", false) };
		return hero;
	}

	static GameObject Child(GameObject parent, string name, bool active)
	{
		var child = new GameObject (name);
		child.transform.parent = parent.transform;
		child.SetActive (active);
		return child;
	}

	/// <summary>
	/// The newest hero: one that a restart replaced leaves the scene at the frame's end.
	/// </summary>
	public static GameObject CurrentHero()
	{
		// Objects are appended as they are made, so Last is the newest active Player; with none,
		// Last throws.
		return GameObject.FindGameObjectsWithTag ("Player").Last ();
	}

	public static string Command(string line)
	{
		// An empty line leaves no words, so FirstOrDefault gives null and the usage text.
		var words = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
		switch (words.FirstOrDefault ()) {
		case "left": Game.OnLeft (); break;
		case "right": Game.OnRight (); break;
		case "jump": Game.OnJump (); break;
		case "restart": Game.OnRestart (); break;
		// wait runs round(seconds × targetFrameRate) frames of 1 / targetFrameRate each: 0.3 s at
		// 60 gives 18 frames, and with a rate of zero or less no frame runs. A bad number or a
		// missing argument falls to the usage text.
		case "wait" when words.Length == 2 && float.TryParse (words [1], out var seconds):
			for (int i = 0; i < Math.Round (seconds * Application.targetFrameRate); i++) {
				Engine.Frame (1.0f / Application.targetFrameRate);
			}
			break;
		case "characters": ListCharacters (); break;
		case "use" when words.Length == 2: Use (words [1]); break;
		default: return "usage: left | right | jump | restart | wait SECONDS | characters | use ID";
		}
		return Status ();
	}

	static void ListCharacters()
	{
		var active = CharactersProvider.ActiveCharacterInfo ().uniqueId;
		foreach (var c in CharactersProvider.Characters ()) {
			var unlocked = CharactersProvider.IsCharacterUnlocked (c) ? "unlocked" : "locked";
			Console.WriteLine (c.uniqueId + ": " + c.displayName + ", " + c.coinsPrice + " coins, " + unlocked + (c.uniqueId == active ? ", active" : ""));
		}
	}

	static void Use(string id)
	{
		var character = CharactersProvider.CharacterById (id);
		if (CharactersProvider.IsCharacterUnlocked (character)) {
			CharactersProvider.MakeActiveCharacter (character);
		} else {
			Console.WriteLine (id + " is locked: unlock it in the shop first");
		}
	}

	static string Status()
	{
		var hero = CurrentHero ().transform.position;
		var score = GameObject.FindGameObjectWithTag ("IngameScoreText").GetComponent<Text> ().text;
		// The last three values come from PlayerPrefs and read 0 when unset.
		var menu = Game._MenuController.GameOverMenu.activeSelf ? "game over" : "ingame";
		return string.Format ("t={0:0.00} x={1:0.00} height={2:0.00} score={3} menu={4} last={5} best={6} coins={7}", Time.time, hero.x, hero.y,
			score, menu, PlayerPrefs.GetInt ("LastScore"), PlayerPrefs.GetInt ("BestScore"), PlayerPrefs.GetInt ("Coins"));
	}
}
