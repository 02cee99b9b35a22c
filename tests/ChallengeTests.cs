/*
 * Checks challenge file parsing and the challenge rules. The tests build the menu and table scenes
 * through the host and play shots with Program.Shot. Challenges come from the shipped set files or
 * from inline text assets, and results are read from the popup texts, the shot counter, the saved
 * completion flags and the log. Tests that go through the popup's buttons start from StartSet,
 * which picks the set on the main menu before the table is built.
 */
using System.Globalization;
using UnityEngine;
using Xunit;

public class ChallengeTests : HostTest
{
	/// <summary>
	/// The menu picks the set, then the table scene loads.
	/// </summary>
	static void StartSet(int set)
	{
		Program.BuildMenu();
		// The set is picked with the main menu's SelectSet message rather than a card tap, which
		// skips the carousel.
		GameManager.mainMenu.gameObject.SendMessage("SelectSet", set);
		Program.BuildTable();
	}

	[Fact]
	public void ChallengeFileIsRead()
	{
		// A comma-decimal culture is set during the load, so the asserted 1.5 and -2.25 show that
		// positions parse regardless of the current culture. It is reset at once so later tests
		// are unaffected.
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		// The second BallPosition line has no values and Spin is an unknown key. Each must log
		// exactly one warning while the valid keys still load.
		Challenge ch = Challenge.Load(new TextAsset("_0CH\r\nChallengeGroup 5\r\nBallAmount 2\r\nMovesAmount 4\r\nBallPosition 1 1.5 0 -2.25\r\nBallPosition\r\nSpin 3\r\n"));
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;

		Assert.IsType<BasicChallenge>(ch);
		Assert.Equal(new[] { 5, 2, 4 }, new[] { ch.challengeGroup, ch.balls, ch.moves });
		Assert.Equal(new Vector3(1.5f, 0, -2.25f), ch.ballPositions[1]);
		Assert.Equal(1, Logged("Warning: Unknown or misformated key: BallPosition"));
		Assert.Equal(1, Logged("Warning: Unknown key: Spin"));
	}

	[Fact]
	public void BadHeaderIsLoggedAndUnknownTypeGivesNull()
	{
		// The header is wrong in its first character, yet the keys still load (moves is 2) and two
		// errors are logged. An unknown type number gives null instead.
		Challenge ch = Challenge.Load(new TextAsset("x0CH\nMovesAmount 2") { name = "bad" });

		Assert.Equal(2, ch.moves);
		Assert.Equal(1, Logged("Error: bad is not a vaild challenge description file"));
		Assert.Equal(1, Logged("Error: bad is not valid BasicChallenge description file"));
		Assert.Null(Challenge.Load(new TextAsset("_9CH\nMovesAmount 2")));
		Assert.Equal(1, Logged("Unimplemented challenge class"));
	}

	[Fact]
	public void ChallengePlaysByItsRules()
	{
		Program.BuildMenu();
		ChallengeModeManager.ResetSettings();
		ChallengeModeManager.LoadChallenge(0, 0);
		PopupController popup = Program.BuildTable();

		Program.Shot(false);
		Assert.Equal("1", PrizeShotsGUIManager.instance.shotsText.text);
		Program.Shot(true, 1);
		Assert.False(popup.gameObject.activeSelf);
		// The count asserted after the win equals the text shown after the miss, so neither
		// pocketing shot used up a move. On a win the shot counter is hidden.
		Program.Shot(true, 2);
		Assert.Equal(1, ChallengeModeManager.GetShotsCount());
		Assert.Equal("You Win!", popup.title.text);
		Assert.False(PrizeShotsGUIManager.instance.shotsText.gameObject.activeSelf);
	}

	[Fact]
	public void ShotsCostMovesUntilTheChallengeIsLost()
	{
		Program.BuildMenu();
		PopupController popup = Program.BuildTable();
		ChallengeModeManager.ResetSettings();
		// This challenge is registered straight from text after the table is built: 3 balls, 4
		// moves.
		ChallengeModeManager.RegisterChallenge(Challenge.Load(new TextAsset("_0CH\nBallAmount 3\nMovesAmount 4")));

		// With 4 moves, a hit without a pocket leaves 3. A fallen cue ball then takes two, leaving
		// 1. A miss with one left loses, and the popup offers Play Again.
		Program.Shot(true);
		Assert.Equal(3, ChallengeModeManager.GetShotsCount());
		Program.Shot(true, 0);
		Assert.Equal(1, ChallengeModeManager.GetShotsCount());
		Assert.False(popup.gameObject.activeSelf);
		Program.Shot(false);
		Assert.True(popup.gameObject.activeSelf);
		Assert.Equal("You Lose!", popup.title.text);
		Assert.Equal("Play Again", popup.continueText.text);
	}

	[Fact]
	public void OneManagerKeepsTheSets()
	{
		Program.BuildMenu();
		// A second manager's Awake destroys its own object, and the sets loaded by the menu's
		// manager stay readable.
		ChallengeModeManager copy = Program.Add<ChallengeModeManager>("Copy");
		copy.gameObject.SendMessage("Awake");
		Assert.False(copy.gameObject);

		Assert.Equal(2, ChallengeModeManager.GetChallengesCount(1));
		ChallengeModeManager.LoadChallenge(1, 1);
		Assert.Equal(4, ChallengeModeManager.GetBallsCount());
		Assert.Equal(new Vector3(1.2f, 0, 3.6f), ChallengeModeManager.GetBallPosition(3));
		ChallengeModeManager.ResetSettings();
		Program.Shot(false);
		Assert.Equal(5, ChallengeModeManager.GetShotsCount());
	}

	[Fact]
	public void ChallengesOpenByTheirGroupAndBoundsAreChecked()
	{
		Program.BuildMenu();
		// A set's first challenge is open from the start. Challenge 1 of set 1 opens with the
		// saved key for set 3 and not for set 2, so keys number set index 1 as 3, matching
		// BuildMenu's set = i + 2.
		Assert.True(ChallengeModeManager.CheckChallengeEnabled(1, 0));
		SecurePrefs.SetInt("zensazo.pool10.set.2challenge.1", 1);
		Assert.False(ChallengeModeManager.CheckChallengeEnabled(1, 1));
		SecurePrefs.SetInt("zensazo.pool10.set.3challenge.1", 1);
		Assert.True(ChallengeModeManager.CheckChallengeEnabled(1, 1));

		// An out-of-range set or challenge index returns null and logs its own message once.
		Assert.Null(ChallengeModeManager.LoadChallenge(2, 0));
		Assert.Null(ChallengeModeManager.LoadChallenge(0, 2));
		Assert.Equal(1, Logged("Challenge set 2 does not exist!"));
		Assert.Equal(1, Logged("Challenge 2 does not exist in set 0"));
	}

	[Fact]
	public void WinSavesAndContinuesToTheNextThenBackToTheMenu()
	{
		StartSet(0);

		// Pocketing both balls of set 0's first challenge in one shot wins it and opens the next.
		// Continue loads that one, with 4 balls. Winning it, the last of the set's two, makes
		// Continue return to level 0 with the challenge menu shown.
		Program.Shot(true, 1, 2);
		Assert.True(ChallengeModeManager.CheckChallengeEnabled(0, 1));
		Program.Click("Continue");
		Assert.Equal(4, ChallengeModeManager.GetBallsCount());
		Program.Shot(true, 1, 2, 3);
		Program.Click("Continue");
		Assert.True(GameManager.mainMenu.gameObject.activeSelf);
		Assert.True(GameManager.mainMenu.challengeMenu.activeSelf);
		Assert.Equal(0, Application.loadedLevel);
	}

	[Fact]
	public void LossRestartsTheChallengeOrGoesToTheMenu()
	{
		StartSet(1);

		Program.Shot(true, 1);
		Program.Shot(false);
		Program.Shot(false);
		// Continue after the misses must restart the same challenge at level 1 with 4 shots; Menu
		// after the next misses returns to level 0.
		Program.Click("Continue");
		Assert.Equal(4, ChallengeModeManager.GetShotsCount());
		Assert.Equal(1, Application.loadedLevel);
		Program.Shot(false);
		Program.Shot(false);
		Program.Click("Menu");
		Assert.True(GameManager.mainMenu.gameObject.activeSelf);
		Assert.Equal(0, Application.loadedLevel);
	}

	[Fact]
	public void BackKeyOpensTheGameMenu()
	{
		StartSet(0);

		// Frame sends Update, so SystemBack reads this press, and then clears keyPressed at the
		// end of the frame.
		Input.keyPressed = KeyCode.Escape;
		Program.Frame();
		Assert.True(GameMenu.instance.menu.activeSelf);
	}

	[Fact]
	public void SetCompletionCountsOnlyTheSetsChallenges()
	{
		// The keys are saved before BuildMenu because the card texts are asserted right after it,
		// with no re-enable. Card 0 counts key set 2 and card 1 counts key set 3.
		SecurePrefs.SetInt("zensazo.pool10.set.2challenge.1", 1);
		SecurePrefs.SetInt("zensazo.pool10.set.2challenge.2", 1);
		DivisionSwipe swipe = Program.BuildMenu();

		Assert.Equal("2 / 2", swipe.Cards[0].GetComponent<TextMesh>().text);
		Assert.Equal("1 / 2", swipe.Cards[1].GetComponent<TextMesh>().text);
	}
}
