/*
 * Holds the data shared by every challenge type and lets subclasses react to pocketed balls and
 * shot ends, raising onGameEnd with the result. Load picks the subclass from the second byte of
 * the description file.
 */
using System;
using UnityEngine;

[Serializable]
public abstract class Challenge
{
    private const string magic = "__CH";


    protected const string CH_GROUP_KEY = "ChallengeGroup";
    protected const string CH_BALLS_KEY = "BallAmount";
    protected const string CH_MOVES_KEY = "MovesAmount";
    protected const string CH_BALL_KEY = "BallPosition";

    public int challengeGroup;

    public int balls;
    private int _moves;
    public int challengeID;

    public bool[] remainingBalls;
    public Vector3[] ballPositions;

    public abstract void BallOutHandler(int ball);
    public abstract void AfterShotHandler();
    public abstract void Start();

    public event Action<bool> onGameEnd;

    public int moves
    {
        get { return _moves; }
        set
        {
            // The GUI update is allowed to fail, for example while a file is parsed before the
            // shots display exists, and the value is stored either way.
            try
            {
                PrizeShotsGUIManager.instance.SetShots(value);
            }
            catch (Exception)
            { }
            _moves = value;
        }
    }

    protected void OnGameEnd(bool win)
    {
        if (onGameEnd != null)
        {
            onGameEnd(win);
        }
    }

    public static Challenge Load(TextAsset challengeInfo)
    {
        // A bad first byte is only logged; dispatch still uses the second byte.
        if (challengeInfo.bytes[0] != '_')
        {
            Debug.LogError(challengeInfo.name + " is not a vaild challenge description file!");
        }

        byte type = challengeInfo.bytes[1];

        // Only '0' is known and is handled by BasicChallenge; any other byte returns null.
        switch (type)
        {
            case (byte)'0':
                {
                    return BasicChallenge.LoadChallenge(challengeInfo);
                }

            default:
                {
                    Debug.LogError("Unimplemented challenge class, or not valid challenge description file given");
                    break;
                }
        }

        return null;
    }
}
