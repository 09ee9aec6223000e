/*
 * Reuses deactivated GameObjects by name: Bury parks and hides one, and Resurrect reactivates the
 * oldest parked copy or instantiates a new one from Resources.
 */
using System.Collections.Generic;
using UnityEngine;

public class Graveyard : MonoBehaviour {

	private Dictionary<string, List<GameObject>> _data;

	private static Graveyard _Instance;

	/// <summary>
	/// Null until a Graveyard's Start has run; with several, the last one started is kept.
	/// </summary>
	public static Graveyard Instance() {
		return _Instance;
	}

	// Use this for initialization
	void Start() {
		_Instance = this;
	}

	public void Bury(GameObject go) {
		if ( _data == null ) {
			_data = new Dictionary<string, List<GameObject>>();
		}
		List<GameObject> list = null;
		// Instances are named like "Bullet(Clone)"; stripping gives "Bullet", the key Resurrect
		// looks up.
		var name = go.name.Replace( "(Clone)", string.Empty );
		if ( _data.ContainsKey( name )) {
			list = _data[name];
		}
		if ( list == null ) {
			list = new List<GameObject>();
			_data[name] = list;
		}
		list.Add( go );
		go.SetActive( false );
	}

	public GameObject Resurrect( string name )
	{
		GameObject go = null;
		if ( _data != null && _data.ContainsKey( name )) {
			var list = _data[name];
			if ( list != null && list.Count > 0 ) {
				// Takes the oldest buried object first.
				go = list[0];
				list.RemoveAt( 0 );
				go.SetActive( true );
			}
		}
	
		if ( go == null ) {
			// Reached when nothing is buried under this name, so the name must then be a Resources
			// path.
			var original = Resources.Load<GameObject>( name );
			go = Instantiate( original );
		}
		return go;
	}
}
