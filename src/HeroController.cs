/*
 * Restart puts the hero at the start point and tweens it to the end point over two seconds. After
 * that, Update adds elapsed time to the run time, takes its whole seconds as the score, and writes
 * that score to every Text tagged IngameScoreText. Lane changes and jumps are ignored during the
 * first two seconds and while the component is disabled. Jumps are integrated by hand against the
 * height recorded when the jump starts.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class HeroController : MonoBehaviour {

	public Transform StartPosition;
	public Transform EndPosition;
	/// <summary>
	/// Lanes run from 0 to 2, and x is lane minus 1, so the middle lane 1 sits at x = 0.
	/// </summary>
	private int Lane = 1;
	private float initialY;
	private float VerticalSpeed;

	private bool InJump = false;

	private float RunTime;
	private SoundManager soundManager;
	private List<Text> ScoreText;
	// Use this for initialization
	void Start () {
		soundManager = SoundManager.Instance ();
	}

	public int Score()
	{
		return Mathf.FloorToInt (RunTime);
	}

	public void Restart()
	{
		transform.position = StartPosition.position;
        iTween.MoveTo(this.gameObject, EndPosition.position, 2.0f);
        RunTime = 0;
		initialY = transform.position.y;

		var scores = GameObject.FindGameObjectsWithTag ("IngameScoreText");
        ScoreText = new List<Text>();
		foreach (var score in scores) {
			var textComponent = score.GetComponent<Text>();
			if (textComponent != null) {
				ScoreText.Add (textComponent);
			}
		}

	}

	public void MoveRight()
	{
		// The two-second guard matches the length of the intro tween started in Restart.
		if (RunTime < 2.0f) return;
		if (!this.enabled) return;
		// Moving right lowers the lane index, clamped at 0; from lane 1 the hero moves to lane 0
		// at x = -1.
		int newLane = Mathf.Max (0, Lane - 1);
		var newPos = new Vector3 (-1 + newLane, transform.position.y, transform.position.z);
		iTween.MoveTo (this.gameObject, newPos, 0.2f);
		Lane = newLane;
		soundManager.PlayCarSFX ("Hit_01");
	}

	public void MoveLeft()
	{
		if (RunTime < 2.0f) return;
		if (!this.enabled) return;
		int newLane = Mathf.Min (2, Lane + 1);
		var newPos = new Vector3 (-1 + newLane, transform.position.y, transform.position.z);
		iTween.MoveTo (this.gameObject, newPos, 0.2f);
		Lane = newLane;
		soundManager.PlayCarSFX ("Hit_01");
	}

	public void Jump()
	{
		if (RunTime < 2.0f) return;
		if (!this.enabled) return;
		if (InJump)
			return;
		InJump = true;
		VerticalSpeed = 10.0f;
		soundManager.PlayCarSFX ("Jump_" + Random.Range (0, 4).ToString ("00"));
		// Landing is measured against the height at takeoff, not the height the run started at.
		initialY = transform.position.y;
	}
	
	// Update is called once per frame
	void Update () {
		RunTime += Time.deltaTime;

		// Score
		var score = Score ();
        if (ScoreText != null)
        {
            foreach (var scoreText in ScoreText)
            {
                if (scoreText != null)
                {
                    scoreText.text = score.ToString();
                }
            }
        }

		if (transform.position.y > initialY || VerticalSpeed > 0) {
			// Jump physics
			if (Mathf.Abs (VerticalSpeed) > 1.0f) {
				VerticalSpeed += Physics.gravity.y * Time.deltaTime * 4;
			} else {
				VerticalSpeed += Physics.gravity.y * Time.deltaTime;
			}

			var newPosition = transform.position;
			newPosition += transform.up * VerticalSpeed * Time.deltaTime;
			// Overshooting below takeoff height snaps the hero back to it and ends the jump.
			if (newPosition.y < initialY) {
				newPosition.y = initialY;
				InJump = false;
				VerticalSpeed = 0;
				soundManager.PlayCarSFX ("Hit_02");
			}
			transform.position = newPosition;
		} else {
			// On the ground with no upward speed, the jump flag is cleared so that a new jump is
			// allowed.
			InJump = false;
		}
	}
}
