using UnityEngine;

/// <summary>
/// The gift box that asks for the rewarded video: it pops in, and comes back after the wheel closes.
/// </summary>
public class GiftAnimation : MonoBehaviour
{
    public void Start()
    {
        transform.localScale = Vector3.zero;
        iTween.ScaleTo(gameObject, Vector3.one, 0.5f);
    }

    public void RestartAll()
    {
        gameObject.SetActive(true);
        Start();
    }
}
