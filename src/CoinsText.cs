/*
 * Shows the stored coin total, or 500 when none is saved, refreshed each time the object is
 * enabled.
 */
using UnityEngine;

public class CoinsText : MonoBehaviour
{
    public TextMesh thisText;
    void OnEnable()
    {
        thisText.text = SecurePrefs.GetInt("zensazo.pool10.player.coins", 500).ToString();
    }
}
