/// <summary>
/// Static game state and fixed PlayerPrefs key names shared by the game's scripts; iCurrentLevel
/// starts at 1 and changes at run time.
/// </summary>
public class GlobalVariables
{
    public static int iCurrentLevel = 1;

    // PlayerPrefs keys
    public const string sTotalUnlockedLevels = "TotalUnlockedLevels";
    public const string sTotalCoinsAvaliable = "TotalCoinsAvaliable";
    public const string sTotalTrainsUnlocked = "TotalTrainsUnlocked";
    // The share-to-unlock flags of level 4 and level 12.
    public static readonly string[] shareunlocklevels = { "ShareUnlockLevel4", "ShareUnlockLevel12" };

    public const int iTotalTrainsAvalaiable = 8;
}
