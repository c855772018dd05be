using System;
using UnityEngine;

/// <summary>
/// One slot of the wheel of fortune, filled in the inspector: pays coins, or unlocks the potion saved
/// under potionKey.
/// </summary>
[Serializable]
public class Prize
{
    public Sprite sprite;
    public string text;
    public int coins;
    public string potionKey;

    public Sprite GetSprite()
    {
        return sprite;
    }

    public string GetText()
    {
        return text;
    }

    public void GiveReward()
    {
        if (string.IsNullOrEmpty(potionKey))
        {
            Wallet.instance.IncreaseCoins(coins, Wallet.instance.coinStartPosition);
        }
        else
        {
            PlayerPrefs.SetInt(potionKey, 1);
        }
    }
}
