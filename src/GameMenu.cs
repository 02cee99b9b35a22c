/*
 * The last awoken instance is kept statically and shows its in-game menu panel on a GetMenu
 * message.
 */
using UnityEngine;

public class GameMenu : MonoBehaviour
{
	public static GameMenu instance;
	public GameObject menu;

	void Awake()
	{
		instance = this;
	}

	void GetMenu()
	{
		menu.SetActive (true);
	}
}
