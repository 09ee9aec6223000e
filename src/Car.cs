using UnityEngine;

public class Car : MonoBehaviour {

	private Bounds WorldBounds;
	private float _speed;
	public Collider _Collider;
	public bool isMoving = true;

	// Use this for initialization
	void Start () {
		if (_Collider == null) {
			_Collider = GetComponent<Collider> ();
		}
	}

	public void Run(Bounds bounds, float speed)
	{
		WorldBounds = bounds;
		// Cars move at three times the road speed; cars with isMoving false get nine times.
		_speed = speed * 3;
		if (!isMoving) {
			_speed *= 3;
		}
	}

	/// <summary>
	/// Negating the speed sends moving cars backwards at 1.5 times their speed; stationary cars
	/// just stop.
	/// </summary>
	public void OnRoadStopped()
	{
		if (!isMoving) {
			_speed = 0;
			return;
		}

		// Slow down
		_speed *= -1.5f;
	}

	// The hero ran into this car: the run ends.
	void OnCollisionEnter(Collision collision) {
		GameObject.FindGameObjectWithTag ("GameController").GetComponent<GameController> ().HitObstacle ();
	}

	// Update is called once per frame
	void Update () {
		// Move forward
		transform.position += transform.forward * _speed * Time.deltaTime;

		// Out of World
		if (!_Collider.bounds.Intersects(WorldBounds)) {
			Graveyard.Instance().Bury (this.gameObject);
		}
	}
}
