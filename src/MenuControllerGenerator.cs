/*
 * The latest awoken instance is reachable statically and hands level loads to Application.
 */
using UnityEngine;

public class MenuControllerGenerator : MonoBehaviour
{
	public static MenuControllerGenerator controller;

	void Awake()
	{
		controller = this;
	}

	public void LoadLevel(int level)
	{
		Application.LoadLevel (level);
	}
}
