using UnityEngine;

public class ChallengeCompletion : MonoBehaviour
{
    public int set;

    void OnEnable()
    {
        GetComponent<TextMesh>().text = CheckSet() + " / " + ChallengeModeManager.GetChallengesCount(set - 2);
    }

    /// <summary>
    /// Starts at 1 to count challenge 0, which is always playable. Keys 1 to 39 are checked.
    /// </summary>
    int CheckSet()
    {
        int result = 1;

        for (int i = 1; i < 40; i++)
        {
            if (SecurePrefs.GetInt("zensazo.pool10.set." + set + "challenge." + i, 0) != 0)
            {
                result++;
            }
        }

        return result;
    }
}
