using UnityEngine;

/// <summary>
/// Moves the road pieces under it toward the hero (down z) while enabled. A piece that has passed
/// behind this object goes back to the front, so the road never ends.
/// </summary>
public class LaneGenerator : MonoBehaviour {

	public float Speed = 10.0f;
	public float PieceLength = 10.0f;

	// Update is called once per frame
	void Update () {
		for (int i = 0; i < transform.childCount; i++) {
			var piece = transform.GetChild (i);
			piece.position += new Vector3 (0, 0, -Speed * Time.deltaTime);
			if (piece.position.z < transform.position.z - PieceLength) {
				piece.position += new Vector3 (0, 0, PieceLength * transform.childCount);
			}
		}
	}

	public void Restart()
	{
		for (int i = 0; i < transform.childCount; i++) {
			transform.GetChild (i).position = transform.position + new Vector3 (0, 0, PieceLength * i);
		}
	}
}
