/*
 * On each Update, an Escape press calls OnSystemBack if it is set.
 */
using System;
using UnityEngine;

public class SystemBack : MonoBehaviour
{
	public static Action OnSystemBack;

	void Update()
	{
		if (Input.GetKeyDown (KeyCode.Escape) && OnSystemBack != null)
			OnSystemBack ();
	}
}
