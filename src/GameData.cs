/// <summary>
/// Saved player state: coins, potions (starting at 2), music and ad flags, counters.
/// </summary>
public class GameData
{
    public int totalPotions = 2;
    public bool PlayMusic=true;
    public bool isfromGAmePlay;

    public bool removAds;
    public int gameCounter;
    public int rateCounter;

    public int totalCoins;
    public bool bannerRola;
}
