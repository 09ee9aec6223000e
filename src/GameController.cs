/*
 * Runs one round of play. OnRestart spawns the active character's hero prefab, wires it to the
 * tagged start and end points, and restarts both generators. The input handlers forward to the
 * hero and do nothing until a hero exists. HitObstacle ends the round: it freezes the hero and
 * generators, slows the cars on the lane, saves the scores, banks the coins and shows the
 * game-over menu one second later.
 */
using UnityEngine;
using System.Collections;

public class GameController : MonoBehaviour {

	private int CoinsCollected = 0;
	public LaneGenerator _LaneGenerator;
	public MasterGenerator _MasterGenerator;
	public MenuNavigation _MenuController;
	SoundManager _SoundManager;
	GameObject Hero;
	HeroController _HeroController;
	
	// Use this for initialization
	void Start () {
		// OnRestart runs before _SoundManager is assigned below, which is why it fetches the sound
		// manager itself when that is null.
		OnRestart ();

		Application.targetFrameRate = 60;


		_SoundManager = SoundManager.Instance ();
	}
	
	// Update is called once per frame
	void Update () {

	}

	public void OnRight()
	{
		if (_HeroController != null) {
			_HeroController.MoveRight ();
		}
	}

	public void OnLeft()
	{
		if (_HeroController != null) {
			_HeroController.MoveLeft ();
		}
	}

	public void OnJump()
	{
		if (_HeroController != null) {
			_HeroController.Jump ();
		}
	}

	public void OnRestart()
	{
		if (_SoundManager == null) {
			_SoundManager = SoundManager.Instance ();
		}

		_MenuController.ShowIngame ();
		CoinsCollected = 0;

		// The previous round's hero is destroyed so that repeated restarts do not leave several
		// heroes behind.
		if (Hero != null) {
			DestroyObject (Hero);
		}
		_SoundManager.NormalizeMusic ();

		var aCharacterInfo = CharactersProvider.ActiveCharacterInfo ();
		GameObject heroPrefab = Resources.Load<GameObject>(aCharacterInfo.prefabName);
		Hero = Instantiate (heroPrefab);
		var startPoint = GameObject.FindGameObjectWithTag ("StartPoint");
		var endPoint = GameObject.FindGameObjectWithTag ("EndPoint");
		var controller = Hero.GetComponent<HeroController> ();
		// The end points must be set before Restart, which reads them to place and tween the hero.
		controller.StartPosition = startPoint.transform;
		controller.EndPosition = endPoint.transform;
		_HeroController = controller;
		controller.Restart ();

		// Generators
		_LaneGenerator.Restart ();
		_LaneGenerator.enabled = true;
		_MasterGenerator.Restart ();
		_MasterGenerator.enabled = true;
	}

	public void AddCoin()
	{
		CoinsCollected++;
		_SoundManager.PlaySFX ("Collect_Point_00");
	}

	public void HitObstacle()
	{
		Hero.GetComponent<Explosive> ().Explode ();
		Hero.GetComponent<HeroController> ().enabled = false;

		// Stop generating and moving
		_LaneGenerator.enabled = false;
		_MasterGenerator.enabled = false;
		// Slow down cars that are currently on the road
		var hierarchy = _MasterGenerator.Lane ();
		// Only direct children of the lane are visited; those without a Car are skipped.
		var childCount = hierarchy.childCount;
		for (int i = 0; i < childCount; i++) {
			var child = hierarchy.GetChild (i);
			var carComponent = child.GetComponent<Car> ();
			if (carComponent != null) {
				carComponent.OnRoadStopped ();
			}
		}

		var bestScore = PlayerPrefs.GetInt ("BestScore", 0);
		// The best score keeps the maximum: with a best of 40 and a new score of 25, the best
		// stays 40 and the last score is 25.
		bestScore = Mathf.Max (bestScore, _HeroController.Score ());
		PlayerPrefs.SetInt ("LastScore", _HeroController.Score ());
		PlayerPrefs.SetInt ("BestScore", bestScore);

		SocialComponent.Instance ().ReportLastScore ();
		if(!AdManager.IsAdRemoved()) AdManager.Instance().ShowInterstitialAd ();

		Wallet.Add (CoinsCollected);

		_SoundManager.FadeMusic ();
		// The integer Random.Range excludes its maximum, so this plays one of Explosion_00 to
		// Explosion_04.
		_SoundManager.PlaySFX ("Explosion_" + Random.Range (0, 5).ToString ("00"));

		StartCoroutine (GameOverCoroutine(1.0f));
	}
	
	IEnumerator GameOverCoroutine(float delay) {
		yield return new WaitForSeconds(delay);
		_MenuController.ShowGameOver();
	}
}
