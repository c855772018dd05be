/*
 * Publishes itself as instance in Start; toggleFurnituresWindow flips the open flag kept on
 * UIButtonHandler.instance and shows or hides the window to match it.
 */
using UnityEngine;

public class FurnitureUtils : MonoBehaviour
{
    public static FurnitureUtils instance;
    public GameObject furnituresWindow;

    void Start()
    {
        instance = this;
    }

    public void toggleFurnituresWindow()
    {
        UIButtonHandler.instance.isFurnitureUpgradeWindowOpen = !UIButtonHandler.instance.isFurnitureUpgradeWindowOpen;
        furnituresWindow.SetActive(UIButtonHandler.instance.isFurnitureUpgradeWindowOpen);
    }
}
