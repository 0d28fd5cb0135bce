using System;

/// <summary>
/// A coin pack sold in the shop.
/// </summary>
[Serializable]
public class IAPItem
{
    public string id;

    public int coins;

    public string cost;

    public int icon;

    public string tags;

    public static IAPItem[] items;

    public static void LoadJson()
    {
        items = Table<IAPItem>.Load("Config/IAPItem");
    }
}
