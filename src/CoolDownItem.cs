using System;

/// <summary>
/// The cool-down level's values; ReviveTime is the revive countdown in seconds.
/// </summary>
[Serializable]
public class CoolDownItem
{
    public string ReviveTime;

    private static CoolDownItem[] items;

    public static CoolDownItem GetCoolDownItem(int level)
    {
        if (items == null)
        {
            items = Table<CoolDownItem>.Load("Config/CoolDownItem");
        }
        return items[level];
    }
}
