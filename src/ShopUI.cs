/*
 * Coin shop screen that lists purchasable coin packs from IAPItem, offers bonus coins for a reward
 * video, and animates the displayed coin total whenever the saved total changes. Start fills one
 * prebuilt item slot per pack and wires its buy button to an in-app purchase by product id. Update
 * polls every frame. It tweens the coin label, refreshes the video button's look, and after
 * RVAction waits for the ad result to grant or drop the reward.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ShopUI : MonoBehaviour
{

    public Button rvBtn;

    public GameObject coinNumTextObj;

    public GameObject coinRVTextObj;

    public GameObject[] items;

    /// <summary>
    /// When false, Start swaps the back button icon to the return sprite.
    /// </summary>
    public bool backHome = true;

    public GameObject navBackObj;
    
    private bool waitingReward = false;

    private Text coinText;

    private Sequence mCoinSequence;

    /// <summary>
    /// The coin total last shown; Update compares it with the saved total to decide when to start a
    /// tween.
    /// </summary>
    private int lastCoins = 0;

    void Start()
    {
        coinText = coinNumTextObj.GetComponent<Text>();
        
        lastCoins = SaveManager.Instance.coinNumber;

        coinText.text = SaveManager.Instance.coinNumber.ToString();
        
        coinRVTextObj.GetComponent<Text>().text = "+" + ServerConfig.getData().RVRewardCoin;

        // Pack data is loaded from JSON on first use and shared through the static IAPItem.items.
        if (IAPItem.items == null)
        {
            IAPItem.LoadJson();
        }

        var infos = IAPItem.items;

        // The loop runs over the pack data, so the items array must hold at least as many slots as
        // there are packs.
        for (var i = 0; i < infos.Length; i++)
        {
            GameObject item = items[i];
            IAPItem info = infos[i];
            item.transform.Find("Bg/Image").GetComponent<Image>().sprite = Resources.Load ("UI/Wating/img_coin" + info.icon, typeof(Sprite)) as Sprite;
            // The tag badge shows only when the pack has a non-empty tag.
            item.transform.Find("Bg/Extra").gameObject.SetActive(!string.IsNullOrEmpty(info.tags));
            item.transform.Find("Bg/Extra/Text").GetComponent<Text>().text = string.Format(LanguageConfig.getKey("43"), info.tags);
            item.transform.Find("Bg/Icon/Text").GetComponent<Text>().text = info.coins.ToString();
            item.transform.Find("BuyBtn/Text").GetComponent<Text>().text = "$" + info.cost;
            // info is declared inside the loop, so each listener captures its own pack.
            item.transform.Find("BuyBtn").GetComponent<Button>().onClick.AddListener(()=>{BuyAction(info.id);});
        }

        button_ShowGray (AdsManager.Instance.IsRewardVideoLoaded());
        // 非首页卸载 回退按钮
        if (!backHome)
        {
            navBackObj.transform.Find("Image").GetComponent<Image>().sprite = Resources.Load ("UI/Common/return", typeof(Sprite)) as Sprite;
        }

        mCoinSequence = DOTween.Sequence();
        // Auto-kill is off, so the sequence object is kept after playing and can be reused by
        // Update.
        mCoinSequence.SetAutoKill(false);
    }

    public void button_ShowGray (bool isRewardVideoLoaded)
    {
        rvBtn.interactable = isRewardVideoLoaded;

        if (isRewardVideoLoaded == true)
        {
            rvBtn.gameObject.GetComponent<Image>().sprite = Resources.Load("UI/Common/btn_normal", typeof(Sprite)) as Sprite;
        }
        else
        {
            rvBtn.gameObject.GetComponent<Image>().sprite = Resources.Load("UI/Common/gray_btn", typeof(Sprite)) as Sprite;
        }
    }

    void OnEnable()
    {
        // Resyncs on enable, so a change made while the shop was hidden is shown directly rather
        // than tweened.
        lastCoins = SaveManager.Instance.coinNumber;


        if(coinText!=null){
            coinText.text = SaveManager.Instance.coinNumber.ToString();
        }
    }

    void Update(){
        if(lastCoins != SaveManager.Instance.coinNumber){

            mCoinSequence.Kill();
            // Counts the label from the old total to the new one over 0.4 s, floored to whole
            // numbers; going from 100 to 150, a value of 112.7 shows "112".
            mCoinSequence.Append( DOTween.To((float value)=>{ coinText.text = Mathf.Floor(value).ToString(); },lastCoins, SaveManager.Instance.coinNumber,0.4f ));
            lastCoins = SaveManager.Instance.coinNumber;
        }

        button_ShowGray(AdsManager.Instance.IsRewardVideoLoaded());

        //激励视频结束
        if (waitingReward == true)
        {
            //播放完整，则发放奖励
            if (AdsManager.Instance.GetRewardResult() == 1)
            {
                waitingReward = false;
                rvAddCoins();
                StatServer.Instance.AdVideoSucc(4);
            }
            //取消播放，则也要取消发放奖励
            else if (AdsManager.Instance.GetRewardResult() == 2)
            {
                waitingReward = false;
            }
        }
    }

    private void rvAddCoins() {
        // Adds the configured reward coins to the saved total.
        SaveManager.Instance.SaveCoinNumber(SaveManager.Instance.coinNumber + ServerConfig.getData().RVRewardCoin, 2, true);
        GameSoundManger.Instance.playSound("按钮音效");
    }

    public void HomeAction()
    {
        UIManager.Instance.CloseShop();
        GameSoundManger.Instance.playSound("按钮音效");
    }

    public void RVAction()
    {
        AdsManager.Instance.ShowRewardVideo();
        waitingReward = true;
        StatServer.Instance.AdVideo(4);
        GameSoundManger.Instance.playSound("按钮音效");
        AppsFlyer.trackRichEvent("IAP_ClickRV", new Dictionary<string, string>());
        AppsFlyer.trackRichEvent("RV_IAP_impression", new Dictionary<string, string>());
    }

    private void BuyAction(string pid)
    {
        Debug.Log("购买的ID为" + pid);
        GameManager.Instance.IAPWithProductID(pid);
        GameSoundManger.Instance.playSound("按钮音效");
    }
}
