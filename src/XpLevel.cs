/*
 * Publishes itself as instance in Start; IncreaseXpValue adds to the XP saved in PlayerPrefs and
 * writes the new total to textXp.
 */
using UnityEngine;
using UnityEngine.UI;

public class XpLevel : MonoBehaviour
{
    public static XpLevel instance;
    public Text textXp;

    void Start()
    {
        instance = this;
    }

    public void IncreaseXpValue(int amount)
    {
        int xp = PlayerPrefs.GetInt(Constants.XP) + amount;
        PlayerPrefs.SetInt(Constants.XP, xp);
        textXp.text = xp.ToString();
    }
}
