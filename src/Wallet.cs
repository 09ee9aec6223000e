using UnityEngine;

/// <summary>
/// The coins are kept in PlayerPrefs "Coins".
/// </summary>
public static class Wallet {

	public static void Add(int coins)
	{
		PlayerPrefs.SetInt ("Coins", PlayerPrefs.GetInt ("Coins", 0) + coins);
		PlayerPrefs.Save ();
	}
}
