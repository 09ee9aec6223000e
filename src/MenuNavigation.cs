/*
 * Each call shows one of the two menu objects and hides the other.
 */
using UnityEngine;

public class MenuNavigation : MonoBehaviour {

	public GameObject IngameMenu;
	public GameObject GameOverMenu;

	public void ShowIngame()
	{
		IngameMenu.SetActive (true);
		GameOverMenu.SetActive (false);
	}

	public void ShowGameOver()
	{
		IngameMenu.SetActive (false);
		GameOverMenu.SetActive (true);
	}
}
