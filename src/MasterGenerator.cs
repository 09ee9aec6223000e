using UnityEngine;

/// <summary>
/// Puts cars and coins on the road, in a random lane at SpawnDistance ahead, every SpawnInterval
/// seconds while enabled. Cars move themselves; coins it moves toward the hero at road speed.
/// </summary>
public class MasterGenerator : MonoBehaviour {

	public string[] PrefabNames;
	public Bounds WorldBounds;
	public float Speed = 10.0f;
	public float SpawnDistance = 60.0f;
	public float SpawnInterval = 1.0f;
	private float SinceSpawn;

	public Transform Lane()
	{
		return transform;
	}

	// Update is called once per frame
	void Update () {
		SinceSpawn += Time.deltaTime;
		if (SinceSpawn >= SpawnInterval) {
			SinceSpawn = 0;
			Spawn ();
		}

		for (int i = 0; i < Lane ().childCount; i++) {
			var child = Lane ().GetChild (i);
			if (child.gameObject.activeSelf && child.GetComponent<Car> () == null) {
				child.position += new Vector3 (0, 0, -Speed * Time.deltaTime);
				if (!child.GetComponent<Collider> ().bounds.Intersects (WorldBounds)) {
					Graveyard.Instance ().Bury (child.gameObject);
				}
			}
		}
	}

	void Spawn()
	{
		// The integer Range excludes its maximum: lanes sit at x = -1, 0 and 1.
		var go = Graveyard.Instance ().Resurrect (PrefabNames [Random.Range (0, PrefabNames.Length)]);
		go.transform.parent = Lane ();
		go.transform.position = new Vector3 (Random.Range (-1, 2), transform.position.y, transform.position.z + SpawnDistance);
		var car = go.GetComponent<Car> ();
		if (car != null) {
			car.Run (WorldBounds, Speed);
		}
	}

	/// <summary>
	/// Buries what is on the road; with nothing on it, the Graveyard is not needed.
	/// </summary>
	public void Restart()
	{
		SinceSpawn = 0;
		for (int i = 0; i < Lane ().childCount; i++) {
			var child = Lane ().GetChild (i).gameObject;
			if (child.activeSelf) {
				Graveyard.Instance ().Bury (child);
			}
		}
	}
}
