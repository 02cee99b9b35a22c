using System;
using UnityEngine;

public class OnScreenKeyboardManager : MonoBehaviour
{
	static TouchScreenKeyboard keyboard;
	static Action<string> onDone;

	public static void SetIP(string ip, Action<string> onDone)
	{
		keyboard = TouchScreenKeyboard.Open (ip, TouchScreenKeyboardType.NumbersAndPunctuation);
		OnScreenKeyboardManager.onDone = onDone;
	}

	void Update()
	{
		// The entered text is handed on once, when the keyboard is done.
		if (keyboard != null && keyboard.done)
		{
			onDone (keyboard.text);
			keyboard = null;
		}
	}
}
