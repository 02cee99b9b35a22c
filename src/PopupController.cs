/*
 * Shows the win or lose popup through the static instance that Awake sets, so it needs an awoken
 * popup, and it holds the close callback until a button's message closes it. The popup hides
 * before the callback runs, so a callback that reopens it is not undone by the hide.
 */
using System;
using UnityEngine;

/// <summary>
/// The end-of-challenge popup. Its two buttons send it "Continue" and "Menu".
/// </summary>
public class PopupController : MonoBehaviour
{
	public TextMesh title;
	public TextMesh continueText;

	static PopupController instance;
	Action<bool> onClose;

	void Awake()
	{
		instance = this;
	}

	public static void WinLoosePopup(bool win, Action<bool> onClose, string continueText)
	{
		instance.onClose = onClose;
		instance.title.text = win ? "You Win!" : "You Lose!";
		instance.continueText.text = continueText;
		instance.gameObject.SetActive (true);
	}

	void Continue()
	{
		Close (true);
	}

	void Menu()
	{
		Close (false);
	}

	void Close(bool cont)
	{
		gameObject.SetActive (false);
		onClose (cont);
	}
}
