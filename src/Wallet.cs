using UnityEngine;
using UnityEngine.UI;

public class Wallet : MonoBehaviour
{
    public static Wallet instance;
    public Transform coinStartPosition;
    public Text textCoins;

    void Start()
    {
        instance = this;
    }

    /// <summary>
    /// Adds to the saved coins and shows the total; from is where the coins are earned.
    /// </summary>
    public void IncreaseCoins(int amount, Transform from)
    {
        int coins = PlayerPrefs.GetInt(Constants.COINS) + amount;
        PlayerPrefs.SetInt(Constants.COINS, coins);
        textCoins.text = coins.ToString();
    }
}
