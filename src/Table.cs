using System;
using UnityEngine;

/// <summary>
/// A data table under Resources, stored as {"items":[...]}.
/// </summary>
[Serializable]
public class Table<T>
{
    public T[] items;

    public static T[] Load(string path)
    {
        return JsonUtility.FromJson<Table<T>>((Resources.Load(path, typeof(TextAsset)) as TextAsset).text).items;
    }
}
