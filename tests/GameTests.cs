/*
 * Drives the pet game end to end through the scene that GameScene.Build creates, advancing game
 * time with Engine.Frame and Engine.Run and checking saved PlayerPrefs, UI state and console
 * output. Each test gets a freshly reset engine, a fresh output capture and a rebuilt scene from
 * the constructor. Most tests reach the living room through LivingRoom.instance and call its
 * button handlers directly, by delegate or by reflection through Press. Side effects such as ads,
 * scene loads, store links and plugin calls are checked as lines written to the console.
 */
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The game's features, through the scene that the start builds. The stand-in's state is
/// static, so each test starts afresh.
/// </summary>
public class GameTests
{
    /// <summary>
    /// Each name must match a public parameterless LivingRoom method, because Press looks it up by
    /// name.
    /// </summary>
    static readonly string[] animationButtons = { "OnButton_BallonFish", "OnButton_Fart", "OnButton_JellyFish", "OnButton_ScaryGeyzer" };
    /// <summary>
    /// Collects everything written to the console during one test, so assertions can count or match
    /// exact lines.
    /// </summary>
    readonly StringWriter output = new StringWriter();

    /// <summary>
    /// xUnit builds a new instance for every test, so this reset, capture and rebuild run before
    /// each one; the single frame lets the built scene run once before any button is pressed.
    /// </summary>
    public GameTests()
    {
        Engine.Reset();
        Console.SetOut(output);
        GameScene.Build();
        Engine.Frame();
    }

    /// <summary>
    /// The room whose handlers every test uses; it is read on each access, so it follows the scene
    /// rebuilt for the current test.
    /// </summary>
    static LivingRoom Room => LivingRoom.instance;

    /// <summary>
    /// Completes one paid spin: the reward callback comes first so the spin is allowed, and 11
    /// seconds of game time lets the wheel stop and the prize show.
    /// </summary>
    static void Spin()
    {
        Room.OnRewardVideoCompleted();
        Room.OnButton_Spin();
        Engine.Run(11);
    }

    /// <summary>
    /// An unknown name makes GetMethod return null, so the Invoke call throws instead of silently
    /// doing nothing.
    /// </summary>
    static void Press(string button) => typeof(LivingRoom).GetMethod(button).Invoke(Room, null);

    [Fact]
    public void PrizeWheelOpensAfterTheVideoPaysTheSpinAndCloses()
    {
        AdvertisementManager.instance.ShowGiftPackageRewardedVideo();
        Assert.True(Room.wheelOfFortune.activeSelf);
        Assert.False(Room.objectsToHide[0].activeSelf);
        Room.OnButton_Spin();
        Engine.Run(11);
        Assert.False(Room.wheelOfFortune.activeSelf);
        Assert.Equal(1, Room.panelPrizeReceived.transform.localScale.x);
        Assert.Equal("10 coins", Room.textPrize.text);
        Assert.Equal(10, PlayerPrefs.GetInt(Constants.COINS));
        Assert.Equal(1, PlayerPrefs.GetInt(Constants.NUMBER_OF_SPINS));

        Room.OnButton_SpinAgain();
        // Splitting on the ad line gives n+1 pieces for n ads, so 3 means two rewarded videos: one
        // that opened the wheel and one for spinning again.
        Assert.Equal(3, output.ToString().Split("Ad shown: rewarded video").Length);
        Assert.True(Room.wheelOfFortune.activeSelf);

        Room.OnButton_CloseWheelOfFortune();
        // The gift is scaled down at once when the wheel closes and must grow back to full size
        // within one second.
        Assert.Equal(0, Room.gift.transform.localScale.x);
        Engine.Run(1);
        Assert.True(Room.objectsToHide[0].activeSelf);
        Assert.Equal(0, Room.panelPrizeReceived.transform.localScale.x);
        Assert.Equal(1, Room.gift.transform.localScale.x);
    }

    [Fact]
    public void SpinCountIsSavedAtOnceWrapsAfterTheLastEntryAndTheWheelStopsOnThePrizeSlot()
    {
        // Starting at 12 makes the first press reach the end of the prize list, so the count must
        // wrap to 0.
        PlayerPrefs.SetInt(Constants.NUMBER_OF_SPINS, 12);
        Room.OnRewardVideoCompleted();
        Room.OnButton_Spin();
        Room.OnButton_Spin();
        // Checked before any frame runs, which proves the count is saved on the press itself and
        // not when the wheel stops.
        Assert.Equal(0, PlayerPrefs.GetInt(Constants.NUMBER_OF_SPINS));
        Engine.Run(11);
        Assert.Equal("500 coins", Room.textPrize.text);
        // The z angle is compared to two decimal places, so the wheel must stop exactly on the
        // prize slot's angle.
        Assert.Equal(324, Room.wheelToRotate.transform.eulerAngles.z, 2);

        Spin();
        Assert.Equal("10 coins", Room.textPrize.text);
        // DeltaAngle treats 359.999 and 0 as the same heading, so this passes whichever way the
        // wrapped angle is stored.
        Assert.Equal(0, Mathf.DeltaAngle(Room.wheelToRotate.transform.eulerAngles.z, 0), 2);
    }

    [Fact]
    public void UnlockedPotionShowsItsSubstitutePrize()
    {
        PlayerPrefs.SetInt(Constants.NUMBER_OF_SPINS, 2);
        Spin();
        Assert.Equal(Constants.POTION_ENERGY + "unlocked", Room.textPrize.text);
        Spin();
        Assert.Equal(Constants.POTION_MAX, Room.textPrize.text);

        // Replaying the same two slots after the potions were unlocked shows their coin prizes
        // instead.
        PlayerPrefs.SetInt(Constants.NUMBER_OF_SPINS, 2);
        Spin();
        Assert.Equal("100 coins", Room.textPrize.text);
        Spin();
        Assert.Equal("250 coins", Room.textPrize.text);
        Assert.Equal("Coins", Room.imagePrize.sprite.name);

        // Marking the hungry potion as unlocked by hand makes slot 2's reward fall back to coins
        // as well.
        PlayerPrefs.SetInt(Constants.POTION_HUNGRY, 1);
        Room.GiveWheelOfFortuneReward(Room.prizes[2].GetSprite(), Room.prizes[2].GetText());
        Assert.Equal("100 coins", Room.textPrize.text);
    }

    [Theory]
    [InlineData("OnButton_BallonFish", 5, 15)]
    [InlineData("OnButton_Fart", 2, 10)]
    [InlineData("OnButton_JellyFish", 2, 10)]
    [InlineData("OnButton_ScaryGeyzer", 5, 10)]
    public void PetAnimationPlaysAndPaysCoinsXpAndEnergy(string button, int coins, int energy)
    {
        Press(button);
        // The objects hidden during an animation must be off right after the press and come back
        // once it ends.
        Assert.False(Room.hideObjectsOnAnimation[0].activeSelf);
        Engine.Run(8);
        Assert.True(Room.hideObjectsOnAnimation[0].activeSelf);
        Assert.True(AudioManager.instance.music.isPlaying);
        Assert.Equal(coins, PlayerPrefs.GetInt(Constants.COINS));
        // XP and energy are checked as ranges; coins must match exactly per button.
        Assert.InRange(PlayerPrefs.GetInt(Constants.XP), 8, 9);
        Assert.InRange(PlayerPrefs.GetFloat(Constants.LIVINGROOM_ENERGY), energy, energy + 4);
        // Only the fart animation leaves its particle system playing.
        Assert.Equal(button == "OnButton_Fart", Room.particleSystemFart.isPlaying);
    }

    [Fact]
    public void JellyFishFlickersTheElectricSkinThenRestoresIt()
    {
        Texture skin = Room.body.materials[0].mainTexture;
        Room.OnButton_JellyFish();
        bool flickered = false;
        // The skin switches back and forth, so every one of 200 frames is sampled and any single
        // match counts.
        for (int frame = 0; frame < 200; frame++)
        {
            Engine.Frame();
            flickered |= Room.head.materials[0].mainTexture == Room.textureElectricityBody;
        }
        Engine.Run(5);
        Assert.True(flickered);
        Assert.Same(skin, Room.head.materials[0].mainTexture);
        Assert.Equal("Mobile/Diffuse", Room.body.materials[0].shader.name);
        Assert.False(Room.lightning.activeSelf);
        // After the extra 5 seconds the jellyfish must be back at its exact resting x position.
        Assert.Equal(-22.7f, Room.jellyFish.transform.position.x);
    }

    [Fact]
    public void AnimationsPanelTogglesAndRefusesASleepingOrTiredPet()
    {
        Animator panel = Room.panelAnimations.GetComponent<Animator>();
        Room.OnButton_OpenAnimations();
        Assert.True(panel.GetBool("Open"));
        Room.OnButton_OpenAnimations();
        Assert.False(panel.GetBool("Open"));

        // The same purchase message text shows both refusals.
        Text message = UIButtonHandler.instance.textItemPurchase;
        foreach (string button in animationButtons)
        {
            PlayerPrefs.SetInt(Constants.IS_SLEEPING, 1);
            Press(button);
            Assert.Equal("Wake me up", message.text);
            PlayerPrefs.SetInt(Constants.IS_SLEEPING, 0);
            // 95 energy is high enough for every animation button to refuse.
            PlayerPrefs.SetFloat(Constants.LIVINGROOM_ENERGY, 95);
            Press(button);
            Assert.Equal("Can't play anymore", message.text);
            // Clearing makes the next button's refusal write its message afresh.
            message.text = "";
        }
        Engine.Run(8);
        // No COINS key after 8 seconds proves that no refused animation paid out.
        Assert.False(PlayerPrefs.HasKey(Constants.COINS));
    }

    [Fact]
    public void RoomButtonsToggleFurnitureAndLoadPuzzleAndWardrobe()
    {
        Room.OnButton_FurnitureButton();
        Assert.True(FurnitureUtils.instance.furnituresWindow.activeSelf);
        Assert.False(Room.roomSpecificCanvas.activeSelf || Room.gift.gameObject.activeSelf);
        Room.OnButton_FurnitureButton();
        Assert.False(FurnitureUtils.instance.furnituresWindow.activeSelf);
        Assert.True(Room.roomSpecificCanvas.activeSelf && Room.gift.gameObject.activeSelf);

        PlayerPrefs.SetInt(Constants.IS_SLEEPING, 1);
        Room.OnButton_Wardrobe();
        Assert.Equal("Wake me up", UIButtonHandler.instance.textItemPurchase.text);
        PlayerPrefs.SetInt(Constants.IS_SLEEPING, 0);
        Room.OnButton_Wardrobe();
        // Reads the saved value directly to check that opening the wardrobe records the living
        // room as the scene to return to.
        Assert.Equal(Constants.LIVINGROOM, Engine.prefs[Constants.PREVIOUS_LOADED_SCENE]);
        Room.OnButton_Puzzle();
        // The exact match also proves that the refused wardrobe press loaded nothing.
        Assert.Equal("Scene loaded: Wardrobe\nScene loaded: Puzzle\n", output.ToString());
    }

    [Fact]
    public void MiniGameButtonsLoadTheirScenesWithAProgressBar()
    {
        MiniGames menu = Engine.Find<MiniGames>();
        menu.OnButton_MiniGame1();
        Engine.Frame();
        Assert.True(menu.LoadingRaycaster.GetComponent<Canvas>().enabled);
        // After one frame the bar shows a quarter; the text and the fill must agree.
        Assert.Equal(0.25f, menu.LoadingRaycaster.GetComponentInChildren<Image>().fillAmount);
        Assert.Equal("25%", menu.LoadingRaycaster.GetComponentInChildren<Text>().text);
        Engine.Run(0.1f);
        // Within 0.1 seconds the load completes and the target scene becomes active.
        Assert.Equal("100%", menu.LoadingRaycaster.GetComponentInChildren<Text>().text);
        Assert.Equal(Constants.MINI_GAME_1, Engine.activeScene);

        Action[] buttons = { menu.OnButton_MiniGame2, menu.OnButton_MiniGame3, menu.OnButton_MiniGame4, menu.OnButton_MiniGame5 };
        string[] scenes = { Constants.MINI_GAME_2, Constants.MINI_GAME_3, Constants.MINI_GAME_4, Constants.MINI_GAME_5 };
        // The two arrays are paired by index, so button i must load scene i.
        for (int i = 0; i < buttons.Length; i++)
        {
            buttons[i]();
            Engine.Run(0.1f);
            Assert.Equal(scenes[i], Engine.activeScene);
        }
    }

    [Fact]
    public void OpenAppStartsAnInstalledAppElseOpensTheSelectedStore()
    {
        MiniGames menu = Engine.Find<MiniGames>();
        menu.OnButton_OpenApp(GameScene.InstalledApp);
        // An installed package is launched through an Android intent and no store page is opened.
        Assert.Contains("startActivity(android.content.Intent(" + GameScene.InstalledApp + "))", output.ToString());
        Assert.DoesNotContain("URL opened", output.ToString());

        menu.OnButton_OpenApp("com.other.app");
        Assert.Contains("URL opened: https://play.google.com/store/apps/details?id=com.other.app", output.ToString());
        // Switching the store changes which store link an app that isn't installed opens.
        UIButtonHandler.instance.Store = UIButtonHandler.SelectStore.Amazon_Store;
        menu.OnButton_OpenApp("com.other.app");
        Assert.Contains("URL opened: http://www.amazon.com/gp/mas/dl/android?p=com.other.app", output.ToString());
        Assert.DoesNotContain("startActivity(android.content.Intent(com.other.app))", output.ToString());
    }

    [Fact]
    public void CloseShowsTheInterstitialThenLoadsTheLivingRoom()
    {
        Engine.Find<MiniGames>().OnButton_Close();
        // The interstitial is the only output right after pressing close.
        Assert.Equal("Ad shown: interstitial\n", output.ToString());
        Engine.Run(0.12f);
        // At 0.12 seconds the living room must not yet be loading; by 0.32 seconds it must be.
        Assert.DoesNotContain("Scene loaded", output.ToString());
        Engine.Run(0.2f);
        Assert.EndsWith("Scene loaded: " + Constants.LIVINGROOM + "\n", output.ToString());
    }

    [Fact]
    public void ScreenNeverSleepsAndNotificationsGoToTheJavaPlugin()
    {
        Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
        NotificationManager.SetNotification(3, "Hungry", "Feed me", 60);
        // The arguments reach the plugin's setNotification call unchanged and in the same order.
        Assert.Contains("Java call: com.myawesomenotifications.AlarmReceiver.setNotification(3, Hungry, Feed me, 60)", output.ToString());
    }

    [Fact]
    public void ObjectRotateTurnsBySpeedEachFrame()
    {
        ObjectRotate fan = Engine.Find<ObjectRotate>();
        float start = fan.transform.eulerAngles.z;
        for (int frame = 0; frame < 10; frame++)
        {
            Engine.Frame();
        }
        // Ten frames give exactly ten steps of speed, so the turn is per frame, not scaled by
        // frame time.
        Assert.Equal(start + 10 * fan.speed, fan.transform.eulerAngles.z, 3);
    }

    [Fact]
    public void ParticleBurstsPlayThreeSecondsAfterTenToFourteen()
    {
        ParticleSystem particles = Engine.Find<ParticleSystemRandomBursts>().GetComponent<ParticleSystem>();
        float started = 0, stopped = 0;
        // Stops when the burst ends, or at 30 seconds of game time if it never starts or never
        // stops.
        while (stopped == 0 && Engine.time < 30)
        {
            Engine.Frame();
            // Records the time of the first frame on which the system is playing and keeps it
            // after that.
            started = started == 0 && particles.isPlaying ? Engine.time : started;
            // Becomes non-zero only on a frame after the start where playback has ended, which
            // ends the loop.
            stopped = started > 0 && !particles.isPlaying ? Engine.time : 0;
        }
        Assert.InRange(started, 10, 14.1f);
        // The burst must last 3 seconds, compared to one decimal place.
        Assert.Equal(3, stopped - started, 1);
    }

    [Fact]
    public void PasteReactsToTheSpongeOnly()
    {
        Paste paste = Engine.Find<Paste>();
        // The trigger handler isn't public, so it is called by reflection with the collider to
        // test.
        MethodInfo enter = typeof(Paste).GetMethod("OnTriggerEnter", BindingFlags.Instance | BindingFlags.NonPublic);
        // A collider on a new object named Towel must change neither the animator state nor the
        // soap flag.
        enter.Invoke(paste, new object[] { new GameObject("Towel").AddComponent<Collider>() });
        Assert.False(paste.GetComponent<Animator>().GetBool("state"));
        Assert.True(ShowerTouchFollower.instance.isSoapClear);
        // The collider that Engine.Find returns from the built scene must set the state and clear
        // isSoapClear.
        enter.Invoke(paste, new object[] { Engine.Find<Collider>() });
        Assert.True(paste.GetComponent<Animator>().GetBool("state"));
        Assert.False(ShowerTouchFollower.instance.isSoapClear);
    }
}
