/// <summary>
/// Scene names, PlayerPrefs keys and animation names shared by the game's scripts.
/// </summary>
public static class Constants
{
    public const string PUZZLE = "Puzzle";
    public const string WARDROBE = "Wardrobe";
    /// <summary>
    /// GameScene.Build makes this the active scene before the first frame, so
    /// SceneManager.GetActiveScene().name starts out equal to it.
    /// </summary>
    public const string LIVINGROOM = "LivingRoom";
    public const string MINI_GAME_1 = "MiniGame1";
    public const string MINI_GAME_2 = "MiniGame2";
    public const string MINI_GAME_3 = "MiniGame3";
    public const string MINI_GAME_4 = "MiniGame4";
    public const string MINI_GAME_5 = "MiniGame5";

    public const string IS_SLEEPING = "IsSleeping";
    public const string PREVIOUS_LOADED_SCENE = "PreviousLoadedScene";
    public const string NUMBER_OF_SPINS = "NumberOfSpins";
    public const string LIVINGROOM_ENERGY = "LivingRoomEnergy";
    /// <summary>
    /// POTION_HUNGRY and POTION_ENERGY are the keys that two wheel prizes in GameScene hand to
    /// Prize.GiveReward, which stores 1 under them.
    /// </summary>
    public const string POTION_HUNGRY = "PotionHungry";
    public const string POTION_ENERGY = "PotionEnergy";
    public const string POTION_MAX = "PotionMax";
    /// <summary>
    /// Wallet.IncreaseCoins reads this key, adds to the total and saves it back; XP plays the same
    /// part for XpLevel.
    /// </summary>
    public const string COINS = "Coins";
    public const string XP = "Xp";

    public const string BALLON_FISH = "BallonFish";
    public const string FART = "Fart";
    public const string JELLYFISH = "JellyFish";
    public const string SCARY_GEYSER = "ScaryGeyser";
}
