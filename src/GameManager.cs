/*
 * A static slot for the main menu, read by the host and tests.
 */
using UnityEngine;

public class GameManager : MonoBehaviour
{
	public static MainMenu mainMenu;
}
