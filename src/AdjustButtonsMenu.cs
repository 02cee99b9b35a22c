/*
 * Rotates the cue pivot about the vertical axis while an on-screen button is held, at 5 degrees
 * per frame-second. Input is refused when it is not the local player's turn online or when the AI
 * is playing.
 */
using UnityEngine;

public class AdjustButtonsMenu : MonoBehaviour
{
	public CueController cueController;
	public static bool adjusting = false;

	void ButtonDown()
	{
		Debug.Log ("ButtonDown");
		// A null ServerController means an offline game, so only the vs-AI check can block.
		if ((ServerController.serverController && !ServerController.serverController.isMyQueue) || (VsAIModeManager.vsAImode && VsAIModeManager.aiControl))
		{
			adjusting = false;
			return;
		}
		adjusting = true;
	}

	void AdjustL()
	{
		if ((ServerController.serverController && !ServerController.serverController.isMyQueue) || (VsAIModeManager.vsAImode && VsAIModeManager.aiControl))
		{
			adjusting = false;
			return;
		}
		if (!adjusting)
			return;

		Debug.Log ("AdjustL");

		cueController.cuePivot.Rotate (Vector3.up, 5.0f * Time.deltaTime);
	}

	void AdjustR()
	{
		if (!adjusting)
			return;
		if ((ServerController.serverController && !ServerController.serverController.isMyQueue) || (VsAIModeManager.vsAImode && VsAIModeManager.aiControl))
		{
			adjusting = false;
			return;
		}

		Debug.Log ("AdjustR");

		cueController.cuePivot.Rotate (Vector3.up, -5.0f * Time.deltaTime);
	}

	void ButtonUp()
	{
		Debug.Log ("AdjustStop");
		if (!adjusting)
			return;
		
		adjusting = false;
	}

	void Update()
	{
		// Releasing the mouse anywhere ends adjusting and also clears CueController.cueAdjusting.
		if (adjusting && Input.GetMouseButtonUp(0))
		{
			adjusting = false;
			CueController.cueAdjusting = false;
		}
	}
}
