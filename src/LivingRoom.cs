/*
 * Runs the living room's touch actions: a wheel of fortune opened after a rewarded video, four
 * character animations that cost energy and pay coins and XP, and buttons that switch scenes or
 * toggle the furniture window. A wheel round goes OnRewardVideoCompleted, OnButton_Spin,
 * SpinCoroutine, GiveWheelOfFortuneReward, then OnButton_SpinAgain or
 * OnButton_CloseWheelOfFortune, with canSpin and currentPrize carrying state between the steps.
 * Each animation button first toggles the animations panel and checks the sleeping flag and room
 * energy in PlayerPrefs. It then starts a coroutine that hides hideObjectsOnAnimation, plays the
 * animation and its sound, grants rewards and restores the UI and audio.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class LivingRoom : MonoBehaviour
{
    [Header("Wheel Of Forutne")]
    public Prize[] prizes;
    public GameObject panelPrizeReceived;
    public Image imagePrize;
    public Text textPrize;
    public GameObject wheelOfFortune;
    public GameObject wheelToRotate;
    public Image imageSpinBG;
    public GameObject buttonSpin;
    public GiftAnimation gift;
    public bool isWheelOfFortunePanelActive = false;
    public GameObject[] objectsToHide;
    private float targetAngle;
    private int[] mostCommonPrizePosition = new int[1];
    private int[] commonPrizePositions = new int[] { 3, 5, 7 };
    private int[] rarePrizePositions = new int[] { 2, 6, 9 };
    private int[] epicPrizePositions = new int[] { 4, 8 };
    private int[] legendaryPrizePositions = new int[] { 1 };
    /// <summary>
    /// Prizes come from this fixed list in order, not at random: the saved spin count indexes it
    /// and wraps to 0 after the 13th entry, so the same sequence repeats.
    /// </summary>
    private int[] predefinedPrizeOrder = new int[] {0,0,9,4,7,7,3,3,3,5,6,8,1};
    /// <summary>
    /// Index into prizes chosen in OnButton_Spin and read again when the reward is granted 10.5 s
    /// later.
    /// </summary>
    private int currentPrize;
    private bool isAnimationsOpen = false;
    [Space]
    public GameObject[] hideObjectsOnAnimation;
    public ParticleSystem particleSystemFart;
    public Texture textureElectricityBody;
    public Texture textureElectricityTail;
    public SkinnedMeshRenderer body;
    public SkinnedMeshRenderer tail;
    public SkinnedMeshRenderer head;
    public GameObject hair;
    public GameObject jellyFish;
    public GameObject lightning;
    public GameObject smoke;
    public Animator scaryBox;
    /// <summary>
    /// Cleared for the whole spin, so another tap cannot start a second rotation before the reward
    /// panel appears.
    /// </summary>
    private bool canSpin=true;
    /// <summary>
    /// Shared with ChangeElectricitySkinCoroutine: JellyFishCoroutine clears it at the start and
    /// sets it after 4.1 s, which ends the flicker loop.
    /// </summary>
    private bool isElectricityOver = false;
    public static LivingRoom instance;
    public GameObject panelAnimations;
    public GameObject fish;
    
    public GameObject roomSpecificCanvas;

    // Start is called before the first frame update
    void Start()
    {        
        instance = this;

        // The colour is made opaque white and the renderer alpha dropped to 0 with no fade, so the
        // background is invisible but a later CrossFadeAlpha(1, ...) shows it at full colour.
        imageSpinBG.color = Color.white;
        imageSpinBG.CrossFadeAlpha(0, 0, true); // hide immediately
    }

    public void OnButton_FurnitureButton()
    {
        // The flag is read before toggleFurnituresWindow runs, so it reflects the state before the
        // toggle: when set, the room canvas and gift come back and the gift animation restarts,
        // otherwise both are hidden.
        if (UIButtonHandler.instance.isFurnitureUpgradeWindowOpen)
        {
            roomSpecificCanvas.SetActive(true);
            gift.gameObject.SetActive(true);
            gift.GetComponent<GiftAnimation>().Start();
            imageSpinBG.CrossFadeAlpha(0, 0, true); // hide immediately
        }
        else
        {
            gift.gameObject.SetActive(false);
            roomSpecificCanvas.SetActive(false);
        }

        FurnitureUtils.instance.toggleFurnituresWindow();
    }

    public void OnButton_Puzzle()
    {
        UIButtonHandler.instance.OnButton_LoadLevel(Constants.PUZZLE);
    }

    public void OnButton_Wardrobe()
    {
        // Any IS_SLEEPING value other than 1 counts as awake; the active scene name is stored
        // before the wardrobe scene replaces it.
        if (!(PlayerPrefs.GetInt(Constants.IS_SLEEPING) == 1))
        {
            PlayerPrefs.SetString(Constants.PREVIOUS_LOADED_SCENE, UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
            UnityEngine.SceneManagement.SceneManager.LoadScene(Constants.WARDROBE);
        }
        else
        {
            UIButtonHandler.instance.ShowItemPurchasePanel(string.Empty, false, "Wake me up");
        }
    }
    
    /// <summary>
    /// Opens the wheel: fades the background in over 0.3 s, shows the wheel and spin button,
    /// shrinks any prize panel left from a previous spin and hides objectsToHide until the wheel is
    /// closed.
    /// </summary>
    public void OnRewardVideoCompleted()
    {
        imageSpinBG.CrossFadeAlpha(1, 0.3f, true);
        wheelOfFortune.SetActive(true);
        buttonSpin.SetActive(true);

        iTween.ScaleTo(panelPrizeReceived, Vector3.zero, 0.35f);

        foreach (GameObject item in objectsToHide)
        {
            item.SetActive(false);
        }

        isWheelOfFortunePanelActive = true;
    }

    public void OnButton_Spin()
    {
        if (canSpin)
        {
            buttonSpin.SetActive(false);

            // NUMBER_OF_SPINS holds the next index into predefinedPrizeOrder, not a running total,
            // and is saved already advanced and wrapped; for example a stored 12 gives prize 1 and
            // saves 0.
            int count = PlayerPrefs.GetInt(Constants.NUMBER_OF_SPINS, 0);
            currentPrize = predefinedPrizeOrder[count];
            count++;

            if(count >= predefinedPrizeOrder.Length)
            {
                count = 0;
            }
            PlayerPrefs.SetInt(Constants.NUMBER_OF_SPINS, count);

            // Prize slots sit 36 degrees apart, so prize i needs z = -36·i; DeltaAngle gives the
            // shortest signed turn to it and 2160 (six full turns) is subtracted for a long spin
            // that still stops there. Example: z = 0 and prize 9 give target -324, DeltaAngle 36,
            // amount -2124, final z equivalent to -324.
            targetAngle = -36 * currentPrize;
            float fullAngle = Mathf.DeltaAngle(wheelToRotate.transform.eulerAngles.z, targetAngle);
            Hashtable hash = new Hashtable();
            hash.Add("easetype", iTween.EaseType.easeOutQuint);
            hash.Add("amount", new Vector3(0, 0, fullAngle - 2160));
            // The 10 s rotation must stay shorter than the 10.5 s wait in SpinCoroutine, or the
            // reward panel appears while the wheel is still turning.
            hash.Add("time", 10);

            iTween.RotateAdd(wheelToRotate, hash);

            StartCoroutine(SpinCoroutine());
        }
    }

    private IEnumerator SpinCoroutine()
    {
        // StartCoroutine runs this up to its first yield at once, so canSpin is already false when
        // OnButton_Spin returns.
        canSpin = false;
        yield return new WaitForSeconds(10.5f);

        GiveWheelOfFortuneReward(prizes[currentPrize].GetSprite(),
        prizes[currentPrize].GetText());
        canSpin = true;
    }

    /// <summary>
    /// Hides the wheel and fills the prize panel. The sprite and text passed in are only displayed;
    /// the reward actually granted is prizes[currentPrize], so callers must have set currentPrize
    /// to match.
    /// </summary>
    public void GiveWheelOfFortuneReward(Sprite _spritePrize, string _textPrize)
    {
        wheelOfFortune.SetActive(false);
        imagePrize.sprite = _spritePrize;
        imagePrize.preserveAspect = true;
        textPrize.text = _textPrize;

        // When the text equals the potion constant plus "unlocked" and a PlayerPrefs key named
        // after that potion exists, the panel shows prizes[6] instead; the granted reward does not
        // change.
        if (_textPrize == Constants.POTION_HUNGRY + "unlocked" && PlayerPrefs.HasKey(Constants.POTION_HUNGRY))
        {
            textPrize.text = prizes[6].GetText();
            imagePrize.sprite = prizes[6].GetSprite();
        }

        if (_textPrize == Constants.POTION_ENERGY + "unlocked" && PlayerPrefs.HasKey(Constants.POTION_ENERGY))
        {
            textPrize.text = prizes[6].GetText();
            imagePrize.sprite = prizes[6].GetSprite();
        }

        // Here the "unlocked" suffix is on the PlayerPrefs key rather than on the compared text; a
        // match shows prizes[8].
        if(_textPrize == Constants.POTION_MAX && PlayerPrefs.HasKey(Constants.POTION_MAX + "unlocked"))
        {
            textPrize.text = prizes[8].GetText();
            imagePrize.sprite = prizes[8].GetSprite();
        }

        // Granted before the panel scales in, so the reward lands even if the panel is closed
        // straight away.
        prizes[currentPrize].GiveReward();

        iTween.ScaleTo(panelPrizeReceived, Vector3.one, 0.35f);
    }

    /// <summary>
    /// Leaves the wheel like OnButton_CloseWheelOfFortune, but asks for another rewarded video
    /// instead of restarting the gift.
    /// </summary>
    public void OnButton_SpinAgain()
    {
        foreach (GameObject item in objectsToHide)
        {
            item.SetActive(true);
        }
        imageSpinBG.CrossFadeAlpha(0, 0.35f, true);
        buttonSpin.SetActive(false);
        iTween.ScaleTo(panelPrizeReceived, Vector3.zero, 0.35f);
        isWheelOfFortunePanelActive = false;

        AdvertisementManager.instance.ShowGiftPackageRewardedVideo();
    }    
    
    public void OnButton_CloseWheelOfFortune()
    {
        foreach (GameObject item in objectsToHide)
        {
            item.SetActive(true);
        }
        imageSpinBG.CrossFadeAlpha(0, 0.35f, true);
        buttonSpin.SetActive(false);
        iTween.ScaleTo(panelPrizeReceived, Vector3.zero, 0.35f);

        // Only this close path restarts the gift; OnButton_SpinAgain leaves it as it is.
        gift.RestartAll();
        isWheelOfFortunePanelActive = false;
    }

    /// <summary>
    /// Every animation button calls this first, so tapping one flips the panel's Open state;
    /// isAnimationsOpen mirrors the Animator bool and is changed only here.
    /// </summary>
    public void OnButton_OpenAnimations()
    {
        UIButtonHandler.instance.PlayButtonSound();

        if (!isAnimationsOpen)
        {
            panelAnimations.GetComponent<Animator>().SetBool("Open", true);
        }
        else
        {
            panelAnimations.GetComponent<Animator>().SetBool("Open", false);
        }
        isAnimationsOpen = !isAnimationsOpen;
    }

    public void OnButton_BallonFish()
    {
        OnButton_OpenAnimations();

        if (!(PlayerPrefs.GetInt(Constants.IS_SLEEPING) == 1))
        {
            // Energy of 95 or more blocks the animation; the test is < 95f, so exactly 95 is
            // refused.
            if (PlayerPrefs.GetFloat(Constants.LIVINGROOM_ENERGY) < 95f)
            {
                StartCoroutine(BallonFishCoroutine());
            }
            else
            {
                UIButtonHandler.instance.ShowItemPurchasePanel(string.Empty, false, "Can't play anymore");
            }
        }
        else
        {
            UIButtonHandler.instance.ShowItemPurchasePanel(string.Empty, false, "Wake me up");
        }
    }

    /// <summary>
    /// Stops background audio and hides the UI, waits 0.1 s, then plays the animation and waits for
    /// the full ballonFish clip before granting rewards.
    /// </summary>
    IEnumerator BallonFishCoroutine()
    {

        AudioManager.instance.StopSound();

        foreach (GameObject item in hideObjectsOnAnimation)
        {
            item.SetActive(false);
        }
        yield return new WaitForSeconds(0.1f);

        Character.instance.PlayAnimation(Constants.BALLON_FISH);
        Character.instance.PlayCharacterSound(AudioManager.instance.ballonFish);
        yield return new WaitForSeconds(AudioManager.instance.ballonFish.length);

        // Energy is tested again because it may have reached 95 during the clip; coins and XP are
        // then skipped but energy is still added. Integer Range(8, 10) yields 8 or 9 XP.
        if (PlayerPrefs.GetFloat(Constants.LIVINGROOM_ENERGY) < 95f)
        {
            Wallet.instance.IncreaseCoins(5, Wallet.instance.coinStartPosition);
            XpLevel.instance.IncreaseXpValue(UnityEngine.Random.Range(8, 10));
        }

        // Integer Range(15, 20) adds 15 to 19 points to LIVINGROOM_ENERGY through the living room
        // button.
        UIButtonHandler.instance.AddEnergy(Constants.LIVINGROOM_ENERGY, UIButtonHandler.instance.livingRoomButton, UnityEngine.Random.Range(15, 20));
        yield return new WaitForSeconds(0.3f);

        foreach (GameObject item in hideObjectsOnAnimation)
        {
            item.SetActive(true);
        }

        // Sets the spin background alpha back to 0 with no fade.
        imageSpinBG.CrossFadeAlpha(0, 0, true);

        yield return new WaitForSeconds(0.5f);

        // Background audio resumes 0.8 s after the rewards, once the UI objects are back.
        AudioManager.instance.PlaySound();
    }

    public void OnButton_Fart()
    {
        OnButton_OpenAnimations();

        if (!(PlayerPrefs.GetInt(Constants.IS_SLEEPING) == 1))
        {
            if (PlayerPrefs.GetFloat(Constants.LIVINGROOM_ENERGY) < 95f)
            {
                StartCoroutine(FartCoroutine());
            }
            else
            {
                UIButtonHandler.instance.ShowItemPurchasePanel(string.Empty, false, "Can't play anymore");
            }
        }
        else
        {
            UIButtonHandler.instance.ShowItemPurchasePanel(string.Empty, false, "Wake me up");
        }
    }

    IEnumerator FartCoroutine()
    {
        AudioManager.instance.StopSound();

        foreach (GameObject item in hideObjectsOnAnimation)
        {
            item.SetActive(false);            
        }
        yield return new WaitForSeconds(0.1f);
        // The fish stays hidden for the first 0.3 s of the fart animation.
        fish.SetActive(false);

        Character.instance.PlayAnimation(Constants.FART);
        Character.instance.PlayCharacterSound(AudioManager.instance.fart);
        yield return new WaitForSeconds(0.3f);
        fish.SetActive(true);
        yield return new WaitForSeconds(2.7f);
        // Particles start 3 s after the animation begins (0.3 + 2.7).
        particleSystemFart.Play();
        // Waits out the rest of the fart clip, so the time since the animation began equals the
        // clip length; a 5 s clip waits 2 s more here.
        yield return new WaitForSeconds(AudioManager.instance.fart.length-3);

        if (PlayerPrefs.GetFloat(Constants.LIVINGROOM_ENERGY) < 95f)
        {
            // Pays 2 coins, against 5 in the balloon fish and scary geyser animations; energy gain
            // is 10 to 14.
            Wallet.instance.IncreaseCoins(2, Wallet.instance.coinStartPosition);
            XpLevel.instance.IncreaseXpValue(UnityEngine.Random.Range(8, 10));
        }

        UIButtonHandler.instance.AddEnergy(Constants.LIVINGROOM_ENERGY, UIButtonHandler.instance.livingRoomButton, UnityEngine.Random.Range(10, 15));
        yield return new WaitForSeconds(0.3f);

        foreach (GameObject item in hideObjectsOnAnimation)
        {
            item.SetActive(true);
        }

        imageSpinBG.CrossFadeAlpha(0, 0, true);

        yield return new WaitForSeconds(0.5f);

        AudioManager.instance.PlaySound();
    }

    public void OnButton_JellyFish()
    {
        OnButton_OpenAnimations();

        if (!(PlayerPrefs.GetInt(Constants.IS_SLEEPING) == 1))
        {
            if (PlayerPrefs.GetFloat(Constants.LIVINGROOM_ENERGY) < 95f)
            {
                StartCoroutine(JellyFishCoroutine());
            }
            else
            {
                UIButtonHandler.instance.ShowItemPurchasePanel(string.Empty, false, "Can't play anymore");
            }
        }
        else
        {
            UIButtonHandler.instance.ShowItemPurchasePanel(string.Empty, false, "Wake me up");
        }
    }

    IEnumerator JellyFishCoroutine()
    {
        AudioManager.instance.StopSound();

        foreach (GameObject item in hideObjectsOnAnimation)
        {
            item.SetActive(false);
        }

        // Reset before ChangeElectricitySkinCoroutine starts, or a flag left true by an earlier
        // run would end its loop at once.
        isElectricityOver = false;
        yield return new WaitForSeconds(0.1f);

        // Moves the jellyfish to a fixed world position over 1.3 s while the flicker coroutine
        // runs beside this one.
        iTween.MoveTo(jellyFish, new Vector3(-6.7f, 12.85f, 2.26f), 1.3f);
        Character.instance.PlayAnimation(Constants.JELLYFISH);
        Character.instance.PlayCharacterSound(AudioManager.instance.jellyFish);
        StartCoroutine(ChangeElectricitySkinCoroutine());
        // This 4.1 s, not the clip length, sets how long the electric effect lasts: afterwards the
        // sound is cut and the flag set to stop the flicker.
        yield return new WaitForSeconds(4.1f);

        Character.instance.StopCharacterSound();
        isElectricityOver = true;

        if (PlayerPrefs.GetFloat(Constants.LIVINGROOM_ENERGY) < 95f)
        {
            Wallet.instance.IncreaseCoins(2, Wallet.instance.coinStartPosition);
            XpLevel.instance.IncreaseXpValue(UnityEngine.Random.Range(8, 10));
        }

        // Moves the jellyfish back to a second fixed position over 1.3 s.
        iTween.MoveTo(jellyFish, new Vector3(-22.7f, 10.85f, 2.26f), 1.3f);
        UIButtonHandler.instance.AddEnergy(Constants.LIVINGROOM_ENERGY, UIButtonHandler.instance.livingRoomButton, UnityEngine.Random.Range(10, 15));
        yield return new WaitForSeconds(0.3f);

        foreach (GameObject item in hideObjectsOnAnimation)
        {
            item.SetActive(true);
        }

        imageSpinBG.CrossFadeAlpha(0, 0, true);
        yield return new WaitForSeconds(0.5f);

        AudioManager.instance.PlaySound();
    }

    IEnumerator ChangeElectricitySkinCoroutine()
    {
        // Defaults are captured before any swap so they can be restored; the head takes the body's
        // texture both when electrified and when restored.
        Texture textureDefaultSkinBody = body.materials[0].mainTexture;
        Texture textureDefaultSkinTail = tail.materials[0].mainTexture;

        // The flicker starts 1 s in, with lightning and smoke shown.
        yield return new WaitForSeconds(1);
        lightning.SetActive(true);
        smoke.SetActive(true);
        // Each pass shows the default skin for 0.1 to 0.2 s, then the electric texture with the
        // additive shader for 0.2 to 0.45 s; the flag is tested between waits, so the loop ends
        // within one wait of being set.
        while (!isElectricityOver)
        {
            if (isElectricityOver)
                break;

            yield return new WaitForSeconds(UnityEngine.Random.Range(0.1f, 0.2f));

            body.materials[0].mainTexture = textureElectricityBody;
            tail.materials[0].mainTexture = textureElectricityTail;
            head.materials[0].mainTexture = textureElectricityBody;

            body.materials[0].shader = Shader.Find("Mobile/Particles/Additive");
            tail.materials[0].shader = Shader.Find("Mobile/Particles/Additive");
            head.materials[0].shader = Shader.Find("Mobile/Particles/Additive");

            if (isElectricityOver)
                break;

            yield return new WaitForSeconds(UnityEngine.Random.Range(0.2f, 0.45f));

            body.materials[0].mainTexture = textureDefaultSkinBody;
            tail.materials[0].mainTexture = textureDefaultSkinTail;
            head.materials[0].mainTexture = textureDefaultSkinBody;
            
            body.materials[0].shader = Shader.Find("Mobile/Diffuse");
            tail.materials[0].shader = Shader.Find("Mobile/Diffuse");
            head.materials[0].shader = Shader.Find("Mobile/Diffuse");
        }

        // Restores the default textures and the diffuse shader whether the loop left mid-flash or
        // after a restore, and turns the hair on.
        body.materials[0].mainTexture = textureDefaultSkinBody;
        tail.materials[0].mainTexture = textureDefaultSkinTail;
        head.materials[0].mainTexture = textureDefaultSkinBody;

        hair.SetActive(true);

        body.materials[0].shader = Shader.Find("Mobile/Diffuse");
        tail.materials[0].shader = Shader.Find("Mobile/Diffuse");
        head.materials[0].shader = Shader.Find("Mobile/Diffuse");

        lightning.SetActive(false);
        // Smoke stays 2 s after the lightning is hidden.
        yield return new WaitForSeconds(2);
        smoke.SetActive(false);
    }

    public void OnButton_ScaryGeyzer()
    {
        OnButton_OpenAnimations();

        if (!(PlayerPrefs.GetInt(Constants.IS_SLEEPING) == 1))
        {
            if (PlayerPrefs.GetFloat(Constants.LIVINGROOM_ENERGY) < 95f)
            {
                StartCoroutine(ScaryGeyzerCoroutine());
            }
            else
            {
                UIButtonHandler.instance.ShowItemPurchasePanel(string.Empty, false, "Can't play anymore");
            }
        }
        else
        {
            UIButtonHandler.instance.ShowItemPurchasePanel(string.Empty, false, "Wake me up");
        }
    }

    IEnumerator ScaryGeyzerCoroutine()
    {
        AudioManager.instance.StopSound();

        foreach (GameObject item in hideObjectsOnAnimation)
        {
            item.SetActive(false);
        }
        yield return new WaitForSeconds(0.1f);

        // The box's Animate bool stays true for exactly the scaryGeyzer clip length.
        scaryBox.SetBool("Animate", true);
        Character.instance.PlayAnimation(Constants.SCARY_GEYSER);
        Character.instance.PlayCharacterSound(AudioManager.instance.scaryGeyzer);
        yield return new WaitForSeconds(AudioManager.instance.scaryGeyzer.length);
        scaryBox.SetBool("Animate", false);

        if (PlayerPrefs.GetFloat(Constants.LIVINGROOM_ENERGY) < 95f)
        {
            Wallet.instance.IncreaseCoins(5, Wallet.instance.coinStartPosition);
            XpLevel.instance.IncreaseXpValue(UnityEngine.Random.Range(8, 10));
        }

        UIButtonHandler.instance.AddEnergy(Constants.LIVINGROOM_ENERGY, UIButtonHandler.instance.livingRoomButton, UnityEngine.Random.Range(10, 15));
        // Waits 0.35 s here, against 0.3 s in the other animations, before the UI returns.
        yield return new WaitForSeconds(0.35f);

        foreach (GameObject item in hideObjectsOnAnimation)
        {
            item.SetActive(true);
        }

        imageSpinBG.CrossFadeAlpha(0, 0, true);

        yield return new WaitForSeconds(0.5f);

        AudioManager.instance.PlaySound();
    }

}
