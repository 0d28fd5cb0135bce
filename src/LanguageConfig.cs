/*
 * Looks up display text by id in the Config/Language table, which is loaded on the first call and
 * kept.
 */
using System;

[Serializable]
public class LanguageConfig
{
    public string id;

    public string text;

    private static LanguageConfig[] items;

    public static string getKey(string id)
    {
        if (items == null)
        {
            items = Table<LanguageConfig>.Load("Config/Language");
        }
        return Array.Find(items, i => i.id == id).text;
    }
}
