/*
 * Registers itself with GameManager on Awake and starts a challenge set: it picks the set's latest
 * enabled challenge, resets the settings, turns on challenge mode, hides both menus, loads level 1
 * and then loads that challenge.
 */
using UnityEngine;

public class MainMenu : MonoBehaviour
{
	public GameObject challengeMenu;

	void Awake()
	{
		GameManager.mainMenu = this;
	}

	public void ShowMenu()
	{
		gameObject.SetActive (true);
	}

	/// <summary>
	/// Starts the set at its latest open challenge, entering challenge mode as the next challenge
	/// does.
	/// </summary>
	void SelectSet(int set)
	{
		int challenge = ChallengeModeManager.GetChallengesCount (set) - 1;
		// Walks down from the last challenge to the first enabled one. For example, with 5
		// challenges of which only the first 3 are enabled, it checks 4 and 3, then stops at 2.
		while (!ChallengeModeManager.CheckChallengeEnabled (set, challenge))
			challenge--;

		ChallengeModeManager.ResetSettings ();
		AdManager.canShowAd = false;
		AdManager.adCounter--;
		SystemBack.OnSystemBack = () => { GameMenu.instance.SendMessage("GetMenu"); };
		ChallengeModeManager.challengeMode = true;
		gameObject.SetActive (false);
		challengeMenu.SetActive (false);
		MenuControllerGenerator.controller.LoadLevel (1);
		ChallengeModeManager.LoadChallenge (set, challenge);
	}

	void BackFromChallengeMenu()
	{
		challengeMenu.SetActive (true);
	}
}
