using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Shared UI: the store to open, scene loading, the message panel, button sound and room energy.
/// </summary>
public class UIButtonHandler : MonoBehaviour
{
    public enum SelectStore { GooglePlay_Store, Amazon_Store }

    public static UIButtonHandler instance;
    public SelectStore Store;
    public bool isFurnitureUpgradeWindowOpen = false;
    public GameObject livingRoomButton;
    public GameObject panelItemPurchase;
    public Text textItemPurchase;
    public AudioSource buttonSound;

    void Start()
    {
        instance = this;
    }

    public void OnButton_LoadLevel(string level)
    {
        SceneManager.LoadScene(level);
    }

    /// <summary>
    /// Opens the panel with the message; item and canBuy are for a purchase, which nothing here asks for.
    /// </summary>
    public void ShowItemPurchasePanel(string item, bool canBuy, string message)
    {
        panelItemPurchase.SetActive(true);
        textItemPurchase.text = message;
    }

    public void PlayButtonSound()
    {
        buttonSound.Play();
    }

    /// <summary>
    /// Adds to the room's saved energy, at most 100, and shows it on the room button.
    /// </summary>
    public void AddEnergy(string key, GameObject roomButton, int amount)
    {
        float energy = Mathf.Min(PlayerPrefs.GetFloat(key) + amount, 100);
        PlayerPrefs.SetFloat(key, energy);
        roomButton.GetComponentInChildren<Text>().text = energy + "%";
    }
}
