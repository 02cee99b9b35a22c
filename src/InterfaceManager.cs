/*
 * Hides the profile and prize objects, found by tag. FindWithTag finds only active objects, so
 * each object can be hidden this way once while it stays inactive.
 */
using UnityEngine;

public class InterfaceManager : MonoBehaviour
{
	public GameObject profileLeft;
	public GameObject profileRight;
	public GameObject prize;

	static InterfaceManager instance;

	void Awake()
	{
		instance = this;
	}
	
	public static void HideProfiles()
	{
		GameObject.FindWithTag ("ProfileL").SetActive (false);
		GameObject.FindWithTag ("ProfileR").SetActive (false);
	}
	
	public static void HidePrize()
	{
		GameObject.FindWithTag ("prizeetc").SetActive (false);
	}
}
