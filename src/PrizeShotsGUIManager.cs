/*
 * The static last-awoken instance writes the shot count into its text, which is shown only in
 * challenge mode.
 */
using UnityEngine;

public class PrizeShotsGUIManager : MonoBehaviour
{
	public static PrizeShotsGUIManager instance;
	public TextMesh shotsText;

	void Awake()
	{
		instance = this;
	}

	public void SetShots(int shots)
	{
		shotsText.text = shots.ToString ();
	}

	public void SetChallengeMode(bool challengeMode)
	{
		shotsText.gameObject.SetActive (challengeMode);
	}
}
