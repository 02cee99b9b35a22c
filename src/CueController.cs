using UnityEngine;

public class CueController : MonoBehaviour
{
	public Transform cuePivot;
	public static bool cueAdjusting;

	void Awake()
	{
		// The challenge's end stops this cue's coroutines.
		ChallengeModeManager.cueController = this;
	}
}
