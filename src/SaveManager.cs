/*
 * Reads the player's save from PlayerPrefs into public fields in Awake. Each Save method writes
 * one field back: it sets the field, stores it and flushes to disk at once. Other scripts read the
 * fields through the static Instance, so this Awake must run first; Scene.Build adds SaveManager
 * as the managers' first component.
 */
using UnityEngine;

/// <summary>
/// The player's save: coins, vibration, unlocked and chosen skins, kept in PlayerPrefs. A new save owns
/// the free skin 0.
/// </summary>
public class SaveManager : MonoBehaviour
{
    public static SaveManager Instance;

    public int coinNumber;

    public bool disableShake;

    // Comma-separated skin ids, e.g. "0,3,7".
    public string playerUnlockCar;

    public int playerSkin;

    public int coolDownLevel;

    void Awake()
    {
        Instance = this;
        coinNumber = PlayerPrefs.GetInt("coinNumber", 0);
        // Stored as the int 0 or 1, since PlayerPrefs holds no bool.
        disableShake = PlayerPrefs.GetInt("disableShake", 0) == 1;
        playerUnlockCar = PlayerPrefs.GetString("playerUnlockCar", "0");
        playerSkin = PlayerPrefs.GetInt("playerSkin", 0);
        coolDownLevel = PlayerPrefs.GetInt("coolDownLevel", 0);
    }

    public void SaveCoinNumber(int coins, int type, bool gained)
    {
        coinNumber = coins;
        PlayerPrefs.SetInt("coinNumber", coins);
        PlayerPrefs.Save();
    }

    public void SaveShake(bool disable)
    {
        disableShake = disable;
        PlayerPrefs.SetInt("disableShake", disable ? 1 : 0);
        PlayerPrefs.Save();
    }

    public void SavePlayerUnlockCar(string unlocks)
    {
        playerUnlockCar = unlocks;
        PlayerPrefs.SetString("playerUnlockCar", unlocks);
        PlayerPrefs.Save();
    }

    public void SavePlayerSkin(int skinid)
    {
        playerSkin = skinid;
        PlayerPrefs.SetInt("playerSkin", skinid);
        PlayerPrefs.Save();
    }
}
