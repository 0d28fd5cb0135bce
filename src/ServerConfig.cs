using System;
using UnityEngine;

/// <summary>
/// Values the server would set, read from the local config file.
/// </summary>
[Serializable]
public class ServerConfig
{
    public int RVRewardCoin;

    private static ServerConfig data;

    public static ServerConfig getData()
    {
        if (data == null)
        {
            data = JsonUtility.FromJson<ServerConfig>((Resources.Load("Config/ServerConfig", typeof(TextAsset)) as TextAsset).text);
        }
        return data;
    }
}
