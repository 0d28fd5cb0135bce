using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Opens and closes the shop, the skin picker and the popups.
/// </summary>
public class UIManager : MonoBehaviour
{
    public static UIManager Instance;

    public bool hasRewardAD;

    public ShopUI shopUI;

    public GameObject skinPickUI;

    public GameObject rvTipsUIPrefab;

    public GameObject buyTipsUIPrefab;

    // Its first child is the mask.
    public Transform tipLayer;

    private GameObject shopFrom;

    private GameObject rvTipsUI;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// from is hidden while the shop is open, and shown again when it closes. Null means home.
    /// </summary>
    public void ShowShop(GameObject from)
    {
        if (from != null)
        {
            from.SetActive(false);
        }
        shopFrom = from;
        shopUI.backHome = from == null;
        shopUI.gameObject.SetActive(true);
    }

    public void CloseShop()
    {
        shopUI.gameObject.SetActive(false);
        if (shopFrom != null)
        {
            shopFrom.SetActive(true);
        }
    }

    public void ShowRVTipsUI(GameObject from)
    {
        rvTipsUI = Instantiate(rvTipsUIPrefab, from.transform);
    }

    public void CloseRVTipsUI(bool animate)
    {
        Destroy(rvTipsUI);
    }

    /// <summary>
    /// OK runs onBuy; OK and Close take the dialog and the mask away.
    /// </summary>
    public void ShowBuyTipsUI(int price, Action onBuy)
    {
        GameObject tips = Instantiate(buyTipsUIPrefab, tipLayer);
        tips.transform.Find("Price").GetComponent<Text>().text = price + string.Empty;
        Action close = () =>
        {
            Destroy(tips);
            tipLayer.GetChild(0).gameObject.SetActive(false);
        };
        tips.transform.Find("OK").GetComponent<Button>().onClick.AddListener(() => { onBuy(); close(); });
        tips.transform.Find("Close").GetComponent<Button>().onClick.AddListener(close);
    }

    public void CloseSkinPick()
    {
        skinPickUI.SetActive(false);
    }
}
