/*
 * Shows a fixed local address by default. A click opens the on-screen keyboard with the current
 * text and writes the entered address back.
 */
using UnityEngine;

public class IPText : MonoBehaviour
{
	public TextMesh thisText;

	void Awake()
	{
		thisText.text = "127.0.0.1";
	}

	void OnMouseUp()
	{
		OnScreenKeyboardManager.SetIP(thisText.text, delegate(string ip){ thisText.text = ip; });
	}
}
