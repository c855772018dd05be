// The host's part of a Unity scene: the objects, components and inspector values that the game's
// scripts expect, as a scene would hold them; art is a blank placeholder with a name. The start and
// the tests both build it here.
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Build never calls Engine.Reset and expects an empty Engine: objects join Engine.objects in
/// creation order, which is the order Engine.Find searches, so a second Build duplicates every
/// object and Find keeps returning the first set.
/// </summary>
public static class GameScene
{
    /// <summary>
    /// Launch checks through the Android bridge find an intent only for packages listed in
    /// installedPackages, and Build puts just this one there.
    /// </summary>
    public const string InstalledApp = "com.example.installedgame";

    public static void Build()
    {
        Engine.activeScene = Constants.LIVINGROOM;
        // Cleared first so that a repeated Build, or a test that added packages, leaves this
        // package as the only installed one.
        AndroidJavaObject.installedPackages.Clear();
        AndroidJavaObject.installedPackages.Add(InstalledApp);

        Wallet wallet = Add<Wallet>("Wallet");
        wallet.textCoins = Add<Text>("Coins", wallet);
        // The wallet's own transform is the coin origin that Prize.GiveReward passes to
        // IncreaseCoins.
        wallet.coinStartPosition = wallet.transform;
        Add<XpLevel>("XpLevel").textXp = Add<Text>("Xp");

        UIButtonHandler handler = Add<UIButtonHandler>("UIButtonHandler");
        handler.buttonSound = handler.gameObject.AddComponent<AudioSource>();
        // The panel starts inactive, so its child text stays out of Show until
        // ShowItemPurchasePanel activates the panel.
        handler.panelItemPurchase = Make("PanelItemPurchase", null, false);
        handler.textItemPurchase = Add<Text>("TextItemPurchase", handler.panelItemPurchase.transform);
        // Starts inactive to match isFurnitureUpgradeWindowOpen's initial false, so the first
        // toggleFurnituresWindow sets the flag and shows the window.
        Add<FurnitureUtils>("FurnitureUtils").furnituresWindow = Make("FurnituresWindow", null, false);
        Add<AdvertisementManager>("AdvertisementManager");

        AudioManager audio = Add<AudioManager>("AudioManager");
        audio.music = audio.gameObject.AddComponent<AudioSource>();
        audio.ballonFish = new AudioClip { name = "BallonFish", length = 3 };
        audio.fart = new AudioClip { name = "Fart", length = 4 };
        audio.jellyFish = new AudioClip { name = "JellyFish", length = 4 };
        audio.scaryGeyzer = new AudioClip { name = "ScaryGeyzer", length = 3 };

        LivingRoom room = Add<LivingRoom>("LivingRoom");
        room.roomSpecificCanvas = Make("RoomCanvas");
        GameObject roomButtons = Make("RoomButtons", room.roomSpecificCanvas.transform);
        // The button is the Text's own object, so AddEnergy's GetComponentInChildren<Text> finds
        // that Text first: adding 30 to a saved 80 writes "100%".
        handler.livingRoomButton = Add<Text>("LivingRoomButton", roomButtons.transform).gameObject;
        room.objectsToHide = new[] { roomButtons };
        room.hideObjectsOnAnimation = new[] { roomButtons };
        room.gift = Add<GiftAnimation>("Gift");
        room.panelAnimations = Add<Animator>("PanelAnimations").gameObject;
        room.imageSpinBG = Add<Image>("ImageSpinBG");
        room.wheelOfFortune = Make("WheelOfFortune", null, false);
        room.wheelToRotate = Make("WheelToRotate", room.wheelOfFortune.transform);
        room.buttonSpin = Make("ButtonSpin", room.wheelOfFortune.transform, false);
        room.panelPrizeReceived = Make("PanelPrizeReceived");
        // Active but scaled to zero, so Show counts it, its prize image and its prize text as
        // hidden until the scale grows.
        room.panelPrizeReceived.transform.localScale = Vector3.zero;
        room.imagePrize = Add<Image>("ImagePrize", room.panelPrizeReceived.transform);
        room.textPrize = Add<Text>("TextPrize", room.panelPrizeReceived.transform);
        // Slots in wheel order: a Coins slot pays its amount, so the 500 slot adds 500 to the
        // saved coins, and a Potion slot instead saves 1 under its key, such as PotionHungry for
        // the third slot.
        room.prizes = new[]
        {
            Coins(10), Coins(500), Potion(Constants.POTION_HUNGRY + "unlocked", Constants.POTION_HUNGRY), Coins(20),
            Potion(Constants.POTION_MAX, Constants.POTION_MAX + "unlocked"), Coins(30), Coins(100), Coins(40), Coins(250),
            Potion(Constants.POTION_ENERGY + "unlocked", Constants.POTION_ENERGY)
        };

        Character character = Add<Character>("Character");
        // Character looks up its Animator and AudioSource with GetComponent on every call, so both
        // must sit on this object.
        character.gameObject.AddComponent<Animator>();
        character.gameObject.AddComponent<AudioSource>();
        room.body = Skin("Body", "SkinBody", character);
        room.tail = Skin("Tail", "SkinTail", character);
        room.head = Skin("Head", "SkinBody", character);
        room.hair = Make("Hair", character.transform);
        room.textureElectricityBody = new Texture { name = "ElectricityBody" };
        room.textureElectricityTail = new Texture { name = "ElectricityTail" };
        room.fish = Make("Fish");
        room.jellyFish = Make("JellyFish");
        room.jellyFish.transform.position = new Vector3(-22.7f, 10.85f, 2.26f);
        room.lightning = Make("Lightning", null, false);
        room.smoke = Make("Smoke", null, false);
        room.scaryBox = Add<Animator>("ScaryBox");
        room.particleSystemFart = Add<ParticleSystem>("FartParticles");

        MiniGames miniGames = Add<MiniGames>("MiniGames");
        // Only the Canvas is disabled; the GameObject stays active, so Show still lists
        // LoadingCanvas and its Bar, Fill and Percent children.
        miniGames.LoadingRaycaster = Add<Canvas>("LoadingCanvas").gameObject;
        miniGames.LoadingRaycaster.GetComponent<Canvas>().enabled = false;
        Add<Image>("Fill", Make("Bar", miniGames.LoadingRaycaster.transform).transform).fillAmount = 0;
        Add<Text>("Percent", miniGames.LoadingRaycaster.transform);

        Add<NotificationManager>("NotificationManager");
        Add<ObjectRotate>("Fan").speed = 2;
        Add<ParticleSystemRandomBursts>("Bubbles").gameObject.AddComponent<ParticleSystem>();
        Add<Paste>("Paste").gameObject.AddComponent<Animator>();
        Add<ShowerTouchFollower>("ShowerTouchFollower");
        Add<Collider>("Sponge");
    }

    /// <summary>
    /// Sets the parent before the active flag; a null parent leaves the object at the top level,
    /// and objects start active unless told otherwise.
    /// </summary>
    static GameObject Make(string name, Transform parent = null, bool active = true)
    {
        GameObject gameObject = new GameObject(name);
        gameObject.transform.parent = parent;
        gameObject.SetActive(active);
        return gameObject;
    }

    static T Add<T>(string name, Component parent = null) where T : Component, new() => Make(name, parent?.transform).AddComponent<T>();

    /// <summary>
    /// Coins(10) gives the text "10 coins", a sprite named Coins and no potionKey, so GiveReward
    /// pays 10 coins.
    /// </summary>
    static Prize Coins(int coins) => new Prize { sprite = new Sprite { name = "Coins" }, text = coins + " coins", coins = coins };

    /// <summary>
    /// The sprite is named after the key, and a set potionKey makes GiveReward save 1 under it
    /// instead of paying coins.
    /// </summary>
    static Prize Potion(string text, string key) => new Prize { sprite = new Sprite { name = key }, text = text, potionKey = key };

    static SkinnedMeshRenderer Skin(string name, string texture, Component parent)
    {
        SkinnedMeshRenderer skin = Add<SkinnedMeshRenderer>(name, parent);
        skin.materials = new[] { new Material { mainTexture = new Texture { name = texture }, shader = Shader.Find("Mobile/Diffuse") } };
        return skin;
    }
}
