using System;

/// <summary>
/// A car skin and its price in coins; 0 is free.
/// </summary>
[Serializable]
public class CarModelItem
{
    public int skinid;

    public int price;

    public static CarModelItem[] items;

    public static void LoadJson()
    {
        items = Table<CarModelItem>.Load("Config/CarModelItem");
    }
}
