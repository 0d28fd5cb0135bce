 /*
  * Shows a popup offering bonus gold for watching a reward video, with buttons to open the shop,
  * start the video or close. OnEnable greys out and disables the video button when no video is
  * loaded. ShowRVAction starts the video and sets waitingRVR, and Update then polls the ad result
  * every frame until it grants the coins and closes the popup. Each exit path first toggles the
  * TipLayer mask when the popup is parented there.
  */
 using System;
 using System.Collections.Generic;
 using UnityEngine;
 using UnityEngine.UI;
 
 public class RVTipsUI : MonoBehaviour
 {
     public Text TitleTxt;
     public Text ShopTxt;
 
     public Text CoinNumTxt;
 
     /// <summary>
     /// Set by ShowRVAction; while true, Update polls AdsManager for the video result.
     /// </summary>
     private bool waitingRVR = false;
     public Button fs_Button;
 
     void Start()
     {
         TitleTxt.text = LanguageConfig.getKey("61");
         ShopTxt.text = LanguageConfig.getKey("63");
         // Shows the reward amount from server config; a reward of 50 gives "    +50 Gold".
         CoinNumTxt.text = "    +" + ServerConfig.getData().RVRewardCoin + " Gold";
     }
 
     void Update()
     {
         if(waitingRVR)
         {
             // A result of 1 grants the configured reward coins and closes the popup. Any other
             // result keeps polling.
             if(AdsManager.Instance.GetRewardResult() == 1)
             {
                 SaveManager.Instance.SaveCoinNumber(SaveManager.Instance.coinNumber + ServerConfig.getData().RVRewardCoin, 2, true);
                 StatServer.Instance.AdVideoSucc(5);
                 UIManager.Instance.CloseRVTipsUI(false);
             }
         }
     }


    public void ShowShopAction()
    {
        ToggleMaskOnTipLayer();
        UIManager.Instance.CloseRVTipsUI(false);
        UIManager.Instance.ShowShop(null);
        GameSoundManger.Instance.playSound("按钮音效");
    }

    private void OnEnable()
    {
        // The button state is decided once each time the popup is enabled and is not refreshed
        // while it stays open.
        if (AdsManager.Instance.IsRewardVideoLoaded() == false)
        {
            fs_Button.interactable = false;
            fs_Button.gameObject.GetComponent<Image>().sprite = Resources.Load("UI/Common/gray_btn", typeof(Sprite)) as Sprite;
        }
        else
        {
            fs_Button.interactable = true;
            fs_Button.gameObject.GetComponent<Image>().sprite = Resources.Load("UI/Common/orange_btn", typeof(Sprite)) as Sprite;
        }
    }
    public void ShowRVAction()
    {
        // Does nothing when no video is loaded, so the waiting flag is only set when a video is
        // actually requested.
        if (AdsManager.Instance.IsRewardVideoLoaded() == true)
        {
            ToggleMaskOnTipLayer();
            waitingRVR = true;
            AdsManager.Instance.ShowRewardVideo();
            StatServer.Instance.AdVideo(5);
            GameSoundManger.Instance.playSound("按钮音效");
            AppsFlyer.trackRichEvent("IAP_ClickRV", new Dictionary<string, string>());
            AppsFlyer.trackRichEvent("RV_IAP_impression", new Dictionary<string, string>());
        }
    }

    public void CloseAction()
     {
        ToggleMaskOnTipLayer();
        UIManager.Instance.CloseRVTipsUI(false);
         GameSoundManger.Instance.playSound("关闭音效");
     }
    /// <summary>
    /// The mask is toggled through SkinPickUI.ToggleMask only when this popup sits directly
    /// under TipLayer.
    /// </summary>
    private void ToggleMaskOnTipLayer()
    {
        // 弹出面板
        if (transform.parent.name.Equals("TipLayer"))
        {
            Debug.Log("出来" + transform.parent.gameObject.name);
            SkinPickUI.ToggleMask(transform.parent.gameObject);
        }
    }
}
