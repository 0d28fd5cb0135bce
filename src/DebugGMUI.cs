using UnityEngine;

/// <summary>
/// The GM panel; its Skin button hides it and opens the skin picker.
/// </summary>
public class DebugGMUI : MonoBehaviour
{
    public static DebugGMUI Instance;

    void Awake()
    {
        Instance = this;
    }

    public void fs_CloseSkin()
    {
        gameObject.SetActive(true);
    }
}
