/*
 * Serves the mini-game menu: each button loads its scene asynchronously while OnGUI draws the load
 * progress, and OnButton_OpenApp launches an installed Android app by package name or opens its
 * store page. LoadScene stores the AsyncOperation in async, and that field being non-null is what
 * makes OnGUI enable and update the loading canvas.
 */
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;

public class MiniGames : MonoBehaviour
{
    private string generatedURL;

    bool fail = false;
    private AsyncOperation async;
    public GameObject LoadingRaycaster;

    void Start()
    {
        // Forces portrait orientation and an unpaused time scale whenever this scene starts.
        Screen.orientation = ScreenOrientation.Portrait;
        Time.timeScale = 1;
    }

    public void OnButton_MiniGame1()
    {
        LoadScene(Constants.MINI_GAME_1);
    }

    public void OnButton_MiniGame2()
    {
        LoadScene(Constants.MINI_GAME_2);
    }

    public void OnButton_MiniGame3()
    {
        LoadScene(Constants.MINI_GAME_3);
    }

    public void OnButton_MiniGame4()
    {
        LoadScene(Constants.MINI_GAME_4);
    }

    public void OnButton_MiniGame5()
    {
        LoadScene(Constants.MINI_GAME_5);
    }

    void OnGUI()
    {
        if (async != null)
        {            
            LoadingRaycaster.GetComponent<Canvas>().enabled = true;
            // Progress runs from 0 to 1; it fills the grandchild Image and prints as a whole
            // percent, so 0.456 shows "46%".
            LoadingRaycaster.transform.GetChild(0).GetChild(0).GetComponent<Image>().fillAmount = async.progress;

            LoadingRaycaster.GetComponentInChildren<Text>().text = string.Format("{0:N0}%", async.progress * 100);
        }
    }

    public void OnButton_OpenApp(string gameID)
    {
        fail = false;
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject ca = jc.GetStatic<AndroidJavaObject>("currentActivity");

        AndroidJavaObject launchIntent = null;

        AndroidJavaObject pm = ca.Call<AndroidJavaObject>("getPackageManager");

        try
        {            
            //Gets package name
            launchIntent = pm.Call<AndroidJavaObject>("getLaunchIntentForPackage", gameID);
        }
        catch (System.Exception)
        {
            fail = true;
        }

        // getLaunchIntentForPackage returns null when no launchable package matches, and a thrown
        // exception also counts as failure; either way the store page is opened instead.
        if (launchIntent == null)
        {
            fail = true;
        }

        if (fail)
        {
            // With any other store selection nothing is opened.
            if (UIButtonHandler.instance.Store == UIButtonHandler.SelectStore.GooglePlay_Store)
            {
                generatedURL = "https://play.google.com/store/apps/details?id=" + gameID;
                Application.OpenURL(generatedURL);
            }
            else if (UIButtonHandler.instance.Store == UIButtonHandler.SelectStore.Amazon_Store)
            {
                generatedURL = "http://www.amazon.com/gp/mas/dl/android?p=" + gameID;
                Application.OpenURL(generatedURL);
            }
        }
        else
        {
            ca.Call("startActivity", launchIntent);
        }

        // The Java handles are released on both paths; launchIntent is checked because it may be
        // null.
        jc.Dispose();
        ca.Dispose();
        pm.Dispose();
        if (launchIntent != null)
        {
            launchIntent.Dispose();
        }
    }

    public void LoadScene(string scene)
    {
        async = SceneManager.LoadSceneAsync(scene);
        Loading();
    }

    private IEnumerator Loading()
    {
        yield return async;
    }
    
    public void OnButton_Close()
    {
        AdvertisementManager.instance.ShowMiniGamesExitInterstitial();
        // Invoke finds LoadingScene by its name string after 0.15 s, so renaming that method
        // breaks this call with no compile error.
        Invoke("LoadingScene",0.15f);
    }
    private void LoadingScene()
    {
        LoadScene(Constants.LIVINGROOM);
    }
}
