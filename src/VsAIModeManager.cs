/*
 * Two static flags for the AI mode, both starting false.
 */
using UnityEngine;

public class VsAIModeManager : MonoBehaviour
{
	public static bool vsAImode, aiControl;
}
