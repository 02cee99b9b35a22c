// The start: plays the engine's part for the game's scripts (builds the menu and table scenes, sends
// Awake, OnEnable, Start and Update, delivers a touch and clicks) and the table's part for the shots,
// and prints what happens. The tests build their scenes through it too.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class Program
{
	public static readonly List<GameObject> scene = new List<GameObject>();

	public static T Add<T>(string name) where T : Component, new()
	{
		GameObject gameObject = new GameObject(name);
		scene.Add(gameObject);
		return gameObject.AddComponent<T>();
	}

	/// <summary>
	/// Loads a shipped challenge file as the engine loads a text asset.
	/// </summary>
	public static TextAsset Asset(string file)
	{
		return new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "challenges", file))) { name = file };
	}

	/// <summary>
	/// Sends the objects built since index from their start messages, as a scene load does.
	/// </summary>
	static void StartScene(int from)
	{
		foreach (string message in new[] { "Awake", "OnEnable", "Start" })
		{
			for (int i = from; i < scene.Count; i++)
				scene[i].SendMessage(message, null, SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>
	/// One frame: Update on every live, active object, then a step of each coroutine, then this frame's
	/// input is over.
	/// </summary>
	public static void Frame()
	{
		Time.deltaTime = 0.02f;
		Time.time += Time.deltaTime;
		foreach (GameObject gameObject in scene.ToArray())
		{
			if (gameObject && gameObject.activeSelf)
				gameObject.SendMessage("Update", null, SendMessageOptions.DontRequireReceiver);
		}
		MonoBehaviour.StepCoroutines();
		Input.mouseButtonReleased = -1;
		Input.keyPressed = KeyCode.None;
	}

	/// <summary>
	/// Delivers a mouse message at x (a fraction of the screen's width) to target, then runs the frame.
	/// </summary>
	public static void Touch(GameObject target, string message, float x)
	{
		Input.mousePosition = new Vector3(x * Screen.width, Screen.height / 2, 0);
		if (message == "OnMouseUp")
			Input.mouseButtonReleased = 0;
		target.SendMessage(message);
		Frame();
	}

	/// <summary>
	/// Presses at the first x, drags through the others, releases at the last, then lets 60 frames run.
	/// </summary>
	public static void Drag(GameObject target, params float[] xs)
	{
		Touch(target, "OnMouseDown", xs[0]);
		for (int i = 1; i < xs.Length; i++)
			Touch(target, "OnMouseDrag", xs[i]);
		Touch(target, "OnMouseUp", xs[xs.Length - 1]);
		for (int frame = 0; frame < 60; frame++)
			Frame();
	}

	public static void Click(string button)
	{
		GameObject.Find(button).SendMessage("OnMouseUpAsButton");
	}

	/// <summary>
	/// The table's part for one shot: it flags a hit and a fallen cue ball (0), reports each fallen ball,
	/// then ends the shot.
	/// </summary>
	public static void Shot(bool hit, params int[] fallen)
	{
		if (hit)
			ChallengeModeManager.noBallsHit = false;
		if (Array.IndexOf(fallen, 0) >= 0)
			ChallengeModeManager.whiteDown = true;
		foreach (int ball in fallen)
			ChallengeModeManager.OnBallIsOut(ball);
		ChallengeModeManager.OnAfterShot();
	}

	public static DivisionSwipe BuildMenu()
	{
		int from = scene.Count;
		ChallengeModeManager manager = Add<ChallengeModeManager>("ChallengeModeManager");
		manager.allSets = new ChallengeModeManager.ChallengeSet[2];
		for (int set = 0; set < 2; set++)
		{
			manager.allSets[set] = new ChallengeModeManager.ChallengeSet();
			manager.allSets[set].challengeInfo = new[] { Asset("set" + set + "_0.txt"), Asset("set" + set + "_1.txt") };
		}
		MainMenu menu = Add<MainMenu>("MainMenu");
		Add<MenuControllerGenerator>("MenuControllerGenerator");
		Add<AdMobAndroidManager>("AdMobAndroidManager");
		CoinsText coins = Add<CoinsText>("Coins");
		coins.thisText = coins.gameObject.AddComponent<TextMesh>();

		DivisionSwipe swipe = Add<DivisionSwipe>("DivisionSwipe");
		swipe.gameObject.AddComponent<AudioSource>();
		swipe.gameObject.AddComponent<Collider2D>();
		swipe.uiCamera = Add<Camera>("UICamera");
		swipe.SwipeClick = new AudioClip { name = "click" };
		swipe.Cards = new DivisionCard[2];
		menu.challengeMenu = swipe.gameObject;
		Shader grey = new Shader { name = "Grayscale" };
		Shader colour = new Shader { name = "Colour" };
		for (int i = 0; i < swipe.Cards.Length; i++)
		{
			DivisionCard card = swipe.Cards[i] = Add<DivisionCard>("Card" + i);
			card.gameObject.AddComponent<Collider>();
			card.gameObject.AddComponent<TextMesh>();
			card.gameObject.AddComponent<ChallengeCompletion>().set = i + 2;
			card.button = card.gameObject.AddComponent<SpriteRenderer>();
			card.swipe = swipe;
			card.mainMenu = menu.gameObject;
			card.Division = i;
			card.GsSh = grey;
			card.ColorSh = colour;
			card.DoubleColorObject = new[] { Add<Renderer>("Card" + i + "Art").gameObject };
		}
		StartScene(from);
		return swipe;
	}

	public static PopupController BuildTable()
	{
		int from = scene.Count;
		CueController cue = Add<CueController>("Cue");
		cue.cuePivot = cue.transform;
		Add<AdjustButtonsMenu>("AdjustButtons").cueController = cue;
		Add<PrizeShotsGUIManager>("PrizeShots").shotsText = Add<TextMesh>("ShotsText");
		GameMenu gameMenu = Add<GameMenu>("GameMenu");
		gameMenu.menu = new GameObject("InGameMenu");
		gameMenu.menu.SetActive(false);
		Add<SystemBack>("SystemBack");
		PopupController popup = Add<PopupController>("Popup");
		popup.title = Add<TextMesh>("PopupTitle");
		popup.continueText = Add<TextMesh>("PopupContinue");
		foreach (string message in new[] { "Continue", "Menu" })
		{
			ButtonConnectToServer button = Add<ButtonConnectToServer>(message);
			button.messageTo = popup.gameObject;
			button.message = message;
		}
		StartScene(from);
		popup.gameObject.SetActive(false);
		return popup;
	}

	static void Say(string step)
	{
		Console.WriteLine("> " + step);
	}

	static void SayChallenge()
	{
		Say("Challenge loaded: " + ChallengeModeManager.GetBallsCount() + " balls, " + ChallengeModeManager.GetShotsCount() + " shots");
	}

	static void Main()
	{
		Screen.width = 1280;
		Screen.height = 720;
		DivisionSwipe swipe = BuildMenu();
		Say("Menu: " + swipe.Cards.Length + " challenge sets, " + GameObject.Find("Coins").GetComponent<TextMesh>().text + " coins");

		Say("Drag the carousel to the left");
		Drag(swipe.gameObject, 0.6f, 0.55f, 0.5f, 0.45f);
		int picked = (int)-swipe.actualPosition;
		Say("Carousel stopped at card " + (picked + 1) + " of " + swipe.Cards.Length + "; tap it to pick set " + picked);
		DivisionCard card = swipe.Cards[picked];
		Touch(card.gameObject, "OnMouseDown", 0.5f);
		Touch(card.gameObject, "OnMouseUp", 0.5f);
		if (Application.loadedLevel != 1)
			return;

		PopupController popup = BuildTable();
		SayChallenge();
		for (int ball = 1; ball < ChallengeModeManager.GetBallsCount() && !popup.gameObject.activeSelf; ball++)
		{
			Say("Shot: the cue ball hits ball " + ball + ", which falls");
			Shot(true, ball);
		}
		Say("Popup: " + popup.title.text + " [" + popup.continueText.text + "] [Menu]; click " + popup.continueText.text);
		Click("Continue");

		SayChallenge();
		while (!popup.gameObject.activeSelf)
		{
			Say("Shot: the cue ball hits nothing");
			Shot(false);
		}
		Say("Popup: " + popup.title.text + " [" + popup.continueText.text + "] [Menu]; click Menu");
		Click("Menu");
		Say("Level " + Application.loadedLevel + ", main menu shown: " + GameManager.mainMenu.gameObject.activeSelf);
	}
}
