/*
 * Runs challenge mode from one persistent instance whose inspector-assigned sets each list
 * challenge description files. LoadChallenge parses a file, subscribes the challenge to two static
 * events and starts it. Game code then reports pocketed balls and finished shots through
 * OnBallIsOut and OnAfterShot. When the challenge ends, GameEndHandler unhooks everything, records
 * progress, offers an ad and shows a popup whose answer leads to the next challenge, a restart or
 * the main menu. Every static method that reads _instance needs Awake to have run first.
 */
using System;
using UnityEngine;

public class ChallengeModeManager : MonoBehaviour
{
    public static GameManager gameManager;
    public static CueController cueController;

    [Serializable]
    public class ChallengeSet
    {
        public TextAsset[] challengeInfo;
    }

    public ChallengeSet[] allSets;

    [NonSerialized]
    public static bool whiteDown;

    [NonSerialized]
    public static bool noBallsHit;

    public static bool challengeMode = false;
    static Challenge currentChallenge;

    static ChallengeModeManager _instance;

    static event Action<int> onBallIsOut;
    static event Action onAfterShot;

    void Awake()
    {
        // The first instance survives scene reloads, and copies in reloaded scenes destroy
        // themselves, so only one set list exists.
        if (_instance != null)
            Destroy(gameObject);
        else
        {
            DontDestroyOnLoad(gameObject);
            _instance = this;
        }
    }

    static int lastSet;
    static int lastCh;

    public static int GetChallengesCount(int set)
    {
        // There is no range check, so set must be a valid index into allSets.
        Debug.Log("Count for set " + set + ": " + _instance.allSets[set].challengeInfo.Length);
        return _instance.allSets[set].challengeInfo.Length;
    }

    public static void ResetSettings()
    {
        // Clearing the events drops the handlers of any earlier challenge, which would otherwise
        // also receive the new game's shots.
        onBallIsOut = null;
        onAfterShot = null;

        noBallsHit = true;
        whiteDown = false;
    }

    public static bool CheckChallengeEnabled(int set, int challenge)
    {

        // Challenge 0 of every set is always playable.
        if (challenge == 0)
        {
            return true;
        }

        // The file is parsed only to read its group, which goes into the stored key with no
        // separator; for example, group 2 and challenge 3 give a key ending "set.2challenge.3".
        Challenge ch = Challenge.Load(_instance.allSets[set].challengeInfo[challenge]);

        return (SecurePrefs.GetInt("zensazo.pool10.set." + ch.challengeGroup + "challenge." + challenge, 0) != 0);
    }

    public static Challenge LoadChallenge(int set, int id)
    {
        // Only the upper bound is checked; a negative set or id still throws.
        if (set >= _instance.allSets.Length)
        {
            Debug.LogError("Challenge set " + set + " does not exist!");
            return null;
        }

        if (id >= _instance.allSets[set].challengeInfo.Length)
        {
            Debug.LogError("Challenge " + id + " does not exist in set " + set);
            return null;
        }

        // Kept so RestartChallenge and NextChallenge know which file to load.
        lastSet = set;
        lastCh = id;

        currentChallenge = Challenge.Load(_instance.allSets[set].challengeInfo[id]);
        currentChallenge.challengeID = id;
        RegisterChallenge(currentChallenge);

        return currentChallenge;
    }

    public static void RegisterChallenge(Challenge c)
    {
        currentChallenge = c;
        // These += add to whatever is already subscribed, so earlier handlers must be cleared
        // first, as GameEndHandler and ResetSettings do.
        onBallIsOut += c.BallOutHandler;
        onAfterShot += c.AfterShotHandler;
        currentChallenge.onGameEnd += GameEndHandler;
        currentChallenge.Start();
    }

    public static int GetBallsCount()
    {
        return currentChallenge.balls;
    }

    public static Vector3 GetBallPosition(int i)
    {
        return currentChallenge.ballPositions[i];
    }

    public static int GetShotsCount()
    {
        return currentChallenge.moves;
    }

    public static void OnAfterShot()
    {
        Debug.Log(onAfterShot);
        if (onAfterShot != null)
        {
            onAfterShot();
        }
    }

    public static void OnBallIsOut(int ball)
    {
        if (onBallIsOut != null)
        {
            onBallIsOut(ball);
        }
    }

    static void RestartChallenge()
    {
        AdManager.canShowAd = false;
        // Ads stay off during play, and each restart counts down toward the next ad through
        // AdManager.adCounter.
        AdManager.adCounter--;
        SystemBack.OnSystemBack = () => { GameMenu.instance.SendMessage("GetMenu"); };
        challengeMode = true;
        Debug.Log(currentChallenge.challengeID);
        Application.LoadLevel(Application.loadedLevel);
        LoadChallenge(lastSet, lastCh);
        currentChallenge.Start();
    }

    static void NextChallenge()
    {
        // Loads the next file of the set while one remains; after the last one, it returns to
        // scene 0 and the menu.
        if (lastCh < GetChallengesCount(lastSet) - 1)
        {
            AdManager.canShowAd = false;
            AdManager.adCounter--;
            SystemBack.OnSystemBack = () => { GameMenu.instance.SendMessage("GetMenu"); };
            Debug.Log(currentChallenge.challengeID);
            challengeMode = true;
            Application.LoadLevel(Application.loadedLevel);
            LoadChallenge(lastSet, lastCh + 1);
        }
        else
        {
            GameManager.mainMenu.ShowMenu();
            GameManager.mainMenu.SendMessage("BackFromChallengeMenu");
            Application.LoadLevel(0);
        }
    }

    public static void GameEndHandler(bool win)
    {
        // Re-enabled before TryShowAd so a due ad or rating prompt can appear at the end screen.
        AdManager.canShowAd = true;

        PrizeShotsGUIManager.instance.SetChallengeMode(false);
        // Unhooks the finished challenge so its handlers cannot fire again.
        currentChallenge.onGameEnd -= GameEndHandler;
        onAfterShot = null;
        onBallIsOut = null;
        VsAIModeManager.vsAImode = false;
        challengeMode = false;

        ServerController.serverController = null;

        cueController.StopAllCoroutines();
        AdManager.TryShowAd();

        if (win)
        {
            Debug.Log("Challenge won");
            // A win stores flags for this challenge and the next, which unlocks the next one in
            // CheckChallengeEnabled; after the set's last challenge, the second key lies past its
            // end.
            SecurePrefs.SetInt("zensazo.pool10.set." + currentChallenge.challengeGroup + "challenge." + currentChallenge.challengeID, 1);
            int next = currentChallenge.challengeID + 1;
            SecurePrefs.SetInt("zensazo.pool10.set." + currentChallenge.challengeGroup + "challenge." + next, 1);
            PopupController.WinLoosePopup(true, delegate(bool cont)
            {
                if (cont)
                {
                    NextChallenge();
                }
                else
                {
                    GameManager.mainMenu.ShowMenu();
                    MenuControllerGenerator.controller.LoadLevel(0);
                }
            }, "Continue");
        }
        else
        {
            Debug.Log("Challenge lost");
            PopupController.WinLoosePopup(false, delegate(bool cont)
            {
                if (cont)
                {
                    RestartChallenge();
                }
                else
                {
                    GameManager.mainMenu.ShowMenu();
                    MenuControllerGenerator.controller.LoadLevel(0);
                }
            }, "Play Again");
        }
    }
}
