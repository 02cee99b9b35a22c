/*
 * Implements the challenge type in which the player must pot all but at most one ball within a
 * move budget. LoadChallenge reads a text asset whose first line is a header and whose other lines
 * are space-separated key and value pairs. Start then seeds the ball counts, and the challenge
 * manager feeds the challenge pocketed balls and shot ends.
 */
using System;
using System.Globalization;
using UnityEngine;

[ExecuteInEditMode]
[Serializable]
public class BasicChallenge : Challenge
{
    private const string magic = "_0CH";

    private int lastBallsRemainingCount;
    private int ballsRemainingCount;

    public override void BallOutHandler(int ball)
    {
        Debug.Log("BallOutHandler");
        // Ball 0 costs two moves when pocketed instead of counting as cleared; other indices mark
        // their slot and lower the count.
        if (ball != 0)
        {
            remainingBalls[ball] = false;
            ballsRemainingCount--;
        }
        else
        {
            moves -= 2;
        }
    }

    public override void AfterShotHandler()
    {
        Debug.Log(string.Format("AfterShotHandler; balls: {0}, moves left:{1}", ballsRemainingCount, moves));
        // When ball 0 went down, the penalty was already charged in BallOutHandler, so nothing
        // more is taken. Otherwise a shot that touched no ball costs 2, and one that touched a
        // ball but potted none costs 1; for example, 5 moves and a clean miss leave 3.
        if (!ChallengeModeManager.whiteDown)
        {
            if (ChallengeModeManager.noBallsHit)
            {
                moves -= 2;
            }
            else if (ballsRemainingCount == lastBallsRemainingCount)
            {
                moves--;
            }
        }
        lastBallsRemainingCount = ballsRemainingCount;

        if (moves <= 0)
        {
            OnGameEnd(false);
        }

        // ballsRemainingCount starts at balls and drops once per non-zero pot, so with balls = 6
        // five pots win.
        if (ballsRemainingCount <= 1)
        {
            OnGameEnd(true);
        }

        // Flags are reset so the next shot starts assuming nothing was hit until the game reports
        // otherwise.
        ChallengeModeManager.noBallsHit = true;
        ChallengeModeManager.whiteDown = false;
    }

    public override void Start()
    {
        lastBallsRemainingCount = ballsRemainingCount = balls;
        ChallengeModeManager.noBallsHit = true;
        ChallengeModeManager.whiteDown = false;
    }

    public static Challenge LoadChallenge(TextAsset challengeInfo)
    {
        // A wrong header is only logged; parsing still goes on from the second line.
        if (challengeInfo.text.Substring(0, 4) != magic)
        {
            Debug.LogError(challengeInfo.name + " is not valid BasicChallenge description file!");
        }

        Challenge result = new BasicChallenge();

        string[] lines = challengeInfo.text.Split('\n');

        // Starts at 1 to skip the header line.
        for (int i = 1; i < lines.Length; i++)
        {
            Parse(result, lines[i]);
        }
        
        return result;
    }

    public static void Parse(Challenge ch, string dataLine)
    {
        string[] words = dataLine.Split(' ');
        // Catches blank lines, such as the one after a trailing newline, which yield a single
        // word.
        if (words.Length < 2)
        {
            Debug.LogWarning("Unknown or misformated key: " + words[0]);
            return;
        }

        switch (words[0])
        {
            case Challenge.CH_GROUP_KEY:
                ch.challengeGroup = int.Parse(words[1]);
                break;

            case Challenge.CH_BALLS_KEY:
                ch.balls = int.Parse(words[1]);
                // The arrays hold balls + 1 slots so ball numbers 1 to balls index directly. This
                // key must come before any BallPosition line, because that line writes into
                // ballPositions.
                ch.remainingBalls = new bool[ch.balls + 1];
                ch.ballPositions = new Vector3[ch.balls + 1];
                break;

            case Challenge.CH_MOVES_KEY:
                ch.moves = int.Parse(words[1]);
                break;

            case Challenge.CH_BALL_KEY:
                if (words.Length < 5)
                {
                    Debug.LogWarning("Misformated key for ball: " + words);
                    break;
                }

                // For example, "BallPosition 3 0.5 0 -1.2" stores (0.5, 0, -1.2) at slot 3;
                // invariant culture keeps '.' as the decimal mark under any locale.
                ch.ballPositions[int.Parse(words[1])] = new Vector3(
                    float.Parse(words[2], CultureInfo.InvariantCulture),
                    float.Parse(words[3], CultureInfo.InvariantCulture),
                    float.Parse(words[4], CultureInfo.InvariantCulture));
                break;

            default:
                Debug.LogWarning("Unknown key: " + words[0]);
                break;
        }
    }
}
