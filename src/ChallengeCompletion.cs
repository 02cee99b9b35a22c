using UnityEngine;

public class ChallengeCompletion : MonoBehaviour
{
    public int set;

    void OnEnable()
    {
        GetComponent<TextMesh>().text = CheckSet() + " / " + ChallengeModeManager.GetChallengesCount(set - 2);
    }

    /// <summary>
    /// Starts at 1 to count challenge 0, which is always playable. Only the set's own challenges are
    /// checked, not the key a win writes after its last one.
    /// </summary>
    int CheckSet()
    {
        int result = 1;
        int count = ChallengeModeManager.GetChallengesCount(set - 2);

        for (int i = 1; i < count; i++)
        {
            if (SecurePrefs.GetInt("zensazo.pool10.set." + set + "challenge." + i, 0) != 0)
            {
                result++;
            }
        }

        return result;
    }
}
