/*
 * Drives the menu and table controls as a player would, through the host's Touch, Drag, Click and
 * Frame. The tests check the carousel position and snap, card shaders and locking, the coin
 * display, entry on the on-screen keyboard, button messages, cue adjusting and its refusals,
 * tagged-object hiding and the ball gizmo. Each test starts with HostTest's cleared prefs and
 * scene, so any saved key is set inside the test before the scene is built.
 */
using UnityEngine;
using Xunit;

public class MenuTests : HostTest
{
	[Fact]
	public void DragAndTapStartsTheSecondSetAtItsLatestOpenChallenge()
	{
		// Saving this key for set 3 opens a later challenge of the second card's set, which the
		// tap must start with 5 shots.
		SecurePrefs.SetInt("zensazo.pool10.set.3challenge.1", 1);
		DivisionSwipe swipe = Program.BuildMenu();
		// A drag from 0.6 to 0.55 of the width moves the cards left, and within Drag's 60 frames
		// the carousel settles one card over, at -1.
		Program.Drag(swipe.gameObject, 0.6f, 0.55f);
		Assert.Equal(-1, swipe.actualPosition);

		// A tap is a down and an up at the same x on the card. It must load level 1 and hide the
		// carousel.
		Program.Touch(swipe.Cards[1].gameObject, "OnMouseDown", 0.5f);
		Program.Touch(swipe.Cards[1].gameObject, "OnMouseUp", 0.5f);
		Assert.Equal(1, Application.loadedLevel);
		Assert.False(swipe.gameObject.activeSelf);
		Assert.Equal(5, ChallengeModeManager.GetShotsCount());
	}

	[Fact]
	public void SlowReleaseSnapsBackWithAClick()
	{
		DivisionSwipe swipe = Program.BuildMenu();
		// The log is cleared so that only this drag's click sound is counted.
		ClearLog();
		// A drag of 0.06 of the width in two steps of 0.03 snaps back to position 0, with card 0
		// at x 0 and one click.
		Program.Drag(swipe.gameObject, 0.5f, 0.47f, 0.44f);

		Assert.Equal(0, swipe.actualPosition);
		Assert.Equal(0, swipe.Cards[0].transform.localPosition.x);
		Assert.Equal(1, Logged("PlayOneShot(click)"));

		// A touch during the snap holds the cards where it caught them.
		Program.Touch(swipe.gameObject, "OnMouseDown", 0.5f);
		Program.Touch(swipe.gameObject, "OnMouseDrag", 0.44f);
		Program.Touch(swipe.gameObject, "OnMouseDrag", 0.44f);
		Program.Touch(swipe.gameObject, "OnMouseUp", 0.44f);
		// This is taken after the release's frame has run; the next press must hold the cards at
		// this value through 10 frames.
		float caught = swipe.actualPosition;
		Program.Touch(swipe.gameObject, "OnMouseDown", 0.44f);
		for (int frame = 0; frame < 10; frame++)
			Program.Frame();
		Assert.Equal(caught, swipe.actualPosition);
	}

	[Fact]
	public void CardsAreGreyUntilUnlockedAndAnimated()
	{
		DivisionSwipe swipe = Program.BuildMenu();
		DivisionCard card = swipe.Cards[1];
		Renderer art = card.DoubleColorObject[0].renderer;
		// With no unlock pref, Init around UnlockAnimationCheck leaves card 1 greyscale and
		// locked.
		card.Init();
		card.UnlockAnimationCheck();
		card.Init();
		Assert.Equal(card.GsSh, art.material.shader);
		Assert.True(card.isLocked);

		// The unlock flag is written with plain PlayerPrefs, not SecurePrefs, and it gives the
		// colour shader and unlocks the card.
		PlayerPrefs.SetInt("DivisionUnlocked_1", 1);
		card.UnlockAnimationCheck();
		card.Init();
		Assert.Equal(card.ColorSh, art.material.shader);
		Assert.False(card.isLocked);

		// Both the carousel's 2D collider and the card's collider must follow the switch.
		swipe.TurnOffColiders();
		Assert.False(swipe.collider2D.enabled || card.gameObject.collider.enabled);
		swipe.TurnOnColiders();
		Assert.True(swipe.collider2D.enabled && card.gameObject.collider.enabled);
	}

	[Fact]
	public void CoinsShowTheSavedCountUnlessEdited()
	{
		Program.BuildMenu();
		TextMesh coins = GameObject.Find("Coins").GetComponent<TextMesh>();
		// With no saved coins the text shows 500.
		Assert.Equal("500", coins.text);

		// A value saved through SecurePrefs shows after an inactive-to-active cycle, which sends
		// OnEnable and refreshes the text.
		SecurePrefs.SetInt("zensazo.pool10.player.coins", 120);
		coins.gameObject.SetActive(false);
		coins.gameObject.SetActive(true);
		Assert.Equal("120", coins.text);

		// Overwriting the value without its hash makes the stored hash mismatch, so the text reads
		// the default 500 again.
		PlayerPrefs.SetInt("zensazo.pool10.player.coins", 9000);
		coins.gameObject.SetActive(false);
		coins.gameObject.SetActive(true);
		Assert.Equal("500", coins.text);
	}

	[Fact]
	public void AddressIsTypedOnTheScreenKeyboard()
	{
		// The text and the keyboard manager are added on their own, and Awake is sent by hand
		// since no scene start runs. The default address shows first.
		IPText ip = Program.Add<IPText>("IP");
		ip.thisText = ip.gameObject.AddComponent<TextMesh>();
		Program.Add<OnScreenKeyboardManager>("Keyboard");
		ip.gameObject.SendMessage("Awake");
		Assert.Equal("127.0.0.1", ip.thisText.text);

		Program.Touch(ip.gameObject, "OnMouseUp", 0.5f);
		// Text typed while the keyboard is not done stays hidden. Once done is set, the next
		// frame's Update hands it to the text.
		TouchScreenKeyboard.opened.text = "10.0.0.5";
		Program.Frame();
		Assert.Equal("127.0.0.1", ip.thisText.text);
		TouchScreenKeyboard.opened.done = true;
		Program.Frame();
		Assert.Equal("10.0.0.5", ip.thisText.text);
	}

	[Fact]
	public void ButtonSendsItsMessage()
	{
		Program.BuildTable();
		// A button added after the table is built sends GetMenu to the game menu on Click's
		// OnMouseUpAsButton, and the panel must show.
		ButtonConnectToServer button = Program.Add<ButtonConnectToServer>("Pause");
		button.messageTo = GameMenu.instance.gameObject;
		button.message = "GetMenu";
		Program.Click("Pause");
		Assert.True(GameMenu.instance.menu.activeSelf);
	}

	[Fact]
	public void HeldAdjustButtonTurnsTheCueUntilRelease()
	{
		Program.BuildTable();
		GameObject buttons = GameObject.Find("AdjustButtons");
		// The pivot belongs to the cue that registered itself on ChallengeModeManager in its
		// Awake.
		Transform pivot = ChallengeModeManager.cueController.cuePivot;
		// This is set by hand because the messages below are sent outside Frame, which otherwise
		// sets it.
		Time.deltaTime = 0.02f;

		buttons.SendMessage("ButtonDown");
		buttons.SendMessage("AdjustL");
		buttons.SendMessage("AdjustL");
		buttons.SendMessage("AdjustR");
		// Two left turns and one right turn net one left step, and the asserted 0.1 on y is that
		// single step at 0.02 s.
		Assert.Equal(0.1f, pivot.eulerAngles.y, 4);
		CueController.cueAdjusting = true;
		// A release read during a frame ends the hold. After it, a left turn leaves the pivot
		// unchanged and cueAdjusting is cleared.
		Input.mouseButtonReleased = 0;
		Program.Frame();
		buttons.SendMessage("AdjustL");
		Assert.Equal(0.1f, pivot.eulerAngles.y, 4);
		Assert.False(CueController.cueAdjusting);
	}

	[Fact]
	public void AdjustIsRefusedOnTheOpponentsTurnAndUnderAI()
	{
		Program.BuildTable();
		GameObject buttons = GameObject.Find("AdjustButtons");
		// An awoken ServerController whose isMyQueue is false refuses ButtonDown.
		Program.Add<ServerController>("Server").gameObject.SendMessage("Awake");
		buttons.SendMessage("ButtonDown");
		Assert.False(AdjustButtonsMenu.adjusting);

		ServerController.serverController = null;
		// The server slot is cleared by hand, then AI control in AI mode refuses the press; once
		// AI mode is off, adjusting starts.
		VsAIModeManager.vsAImode = VsAIModeManager.aiControl = true;
		buttons.SendMessage("ButtonDown");
		Assert.False(AdjustButtonsMenu.adjusting);
		VsAIModeManager.vsAImode = false;
		buttons.SendMessage("ButtonDown");
		Assert.True(AdjustButtonsMenu.adjusting);
		buttons.SendMessage("ButtonUp");
	}

	[Fact]
	public void ProfilesAndPrizeAreHidden()
	{
		GameObject[] tagged = { new GameObject("L"), new GameObject("R"), new GameObject("Prize") };
		tagged[0].tag = "ProfileL";
		tagged[1].tag = "ProfileR";
		tagged[2].tag = "prizeetc";
		// HideProfiles must hide only the two profile tags, and HidePrize the prize tag.
		InterfaceManager.HideProfiles();
		Assert.Equal(new[] { false, false, true }, System.Array.ConvertAll(tagged, o => o.activeSelf));
		InterfaceManager.HidePrize();
		Assert.False(tagged[2].activeSelf);
	}

	[Fact]
	public void BallMarkerIsDrawnInItsColour()
	{
		ShowBallIcon icon = Program.Add<ShowBallIcon>("Ball");
		icon.transform.position = new Vector3(1, 2, 3);
		// OnDrawGizmos is sent by hand, and the radius and colour are read from the logged line.
		icon.gameObject.SendMessage("OnDrawGizmos");
		Assert.Equal(1, Logged("Gizmos.DrawSphere((1, 2, 3), 0.5) in RGBA(1, 0.2, 0.5, 1)"));
	}
}
