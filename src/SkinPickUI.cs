/*
 * Skin picker that lays out car skins from CarModelItem into numbered scroll items and lets the
 * player select owned skins and buy locked ones with coins. Ownership is a comma-separated string
 * of skin ids in SaveManager.playerUnlockCar, which BuyAction, UseAction and UpdateSelected each
 * split into a list. Buying goes through a confirmation popup whose callback deducts the price,
 * appends the id and selects the skin; with too few coins the reward-video popup opens instead.
 * UpdateSelected redraws the backgrounds and price buttons after each change. The static
 * ToggleMask controls the first child of TipLayer for popups opened over the picker.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class SkinPickUI : MonoBehaviour
{

	[Header("滚动视图")]
	public GameObject scrollContent;

	[Header("金币数量")]
	public GameObject coinNumTextObj;

    public Text txt56;

    public Text txt57;

	private Text coinText;

    


    private Sequence mCoinSequence;

	private int lastCoins = 0;
	/// <summary>
	/// Start fills this with the scene's TipLayer object, which ToggleMask then receives as the
	/// mask parent.
	/// </summary>
	public GameObject fs_Obj;



	void Start()
	{
		coinText = coinNumTextObj.GetComponent<Text>();

		lastCoins = SaveManager.Instance.coinNumber;

		coinText.text = SaveManager.Instance.coinNumber.ToString();

		var infos = CarModelItem.items;
        fs_Obj = GameObject.Find("TipLayer");
		
		for (var i = 0; i < infos.Length; i++)
		{
			// Scroll items must be named item0, item1 and so on, in the same order as
			// CarModelItem.items.
			Transform item = scrollContent.transform.Find("item" + i);
			CarModelItem info = infos[i];

            ShowSkinID(item,info.skinid);

            GameObject btnObj = item.transform.Find("Button").gameObject;
			GameObject imgObj = item.transform.Find("Image").gameObject;

			imgObj.GetComponent<Image>().sprite = Resources.Load ("UI/Skin/" + info.skinid, typeof(Sprite)) as Sprite;

			// info and item are loop-local, so each listener captures its own skin.
			btnObj.GetComponent<Button>().onClick.AddListener(()=>{BuyAction(info);});
            imgObj.GetComponent<Button>().onClick.AddListener(()=>{UseAction(info);});

			// This reads the Button's active state before UpdateSelected runs below, so it
			// reflects the state set up in the scene.
			if (btnObj.activeSelf == true) {
                imgObj.GetComponent<Button>().interactable = true;

                // 进入皮肤调用购买
                imgObj.GetComponent<Button>().onClick.AddListener(()=>{BuyAction(info);});
                imgObj.GetComponent<Button>().onClick.AddListener(()=>{ToggleMask(fs_Obj,item.gameObject);});
			}
		}

		UpdateSelected();

		mCoinSequence = DOTween.Sequence();
		mCoinSequence.SetAutoKill(false);

        txt56.text = LanguageConfig.getKey("56");
        txt57.text = LanguageConfig.getKey("57");
	}

    public  void ShowSkinID(Transform skinTransform,int skinid)
    {
        // Instantiate names the copy "itemID(Clone)", so this check keeps repeated calls from
        // adding a second label.
        if (!skinTransform.Find("itemID(Clone)"))
        {
            GameObject itemIDObj = Instantiate(Resources.Load("Prefab/UI/itemID", typeof(GameObject)) as GameObject);
            itemIDObj.transform.SetParent(skinTransform);
            itemIDObj.GetComponent<Text>().text = skinid + string.Empty;
            // Zero offsets put the label's edges on its anchors. The label is created hidden and
            // ignores raycasts, so it does not block the item's buttons.
            itemIDObj.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);
            itemIDObj.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
            itemIDObj.GetComponent<Text>().raycastTarget = false;
            itemIDObj.gameObject.transform.localScale = new Vector3(1, 1, 1);
            itemIDObj.gameObject.SetActive(false);
        }
    }
    
    /// <summary>
    /// Toggles the first child of tipLayer, which is the mask. When skinItem is given, it returns
    /// early if that item's Button is inactive, meaning the skin is owned or has no price.
    /// </summary>
    public static void ToggleMask(GameObject tipLayer, GameObject skinItem = null)
	{
        if (skinItem != null && skinItem.transform.Find("Button").gameObject.activeSelf == false)
        {
            Debug.Log("没必要开遮罩" + skinItem.transform.name + skinItem.activeSelf);
            return;
        }
        Debug.Log("遮罩已经开启" + tipLayer.transform.GetChild(0).name);
        // Each call replaces the listener. A click destroys every child except the first and
        // hides the mask.
        tipLayer.transform.GetChild(0).GetComponent<Button>().onClick.RemoveAllListeners();
        tipLayer.transform.GetChild(0).GetComponent<Button>().onClick.AddListener(() =>
        {
            // Destroy takes effect at the end of the frame, so childCount and the child indices
            // stay stable during this loop.
            for (int i = 0; i < tipLayer.transform.childCount; i++)
            {
                if (i != 0)
                    Destroy(tipLayer.transform.GetChild(i).gameObject);
            }
            tipLayer.transform.GetChild(0).gameObject.SetActive(false);
        });
        if (tipLayer.transform.GetChild(0).gameObject.activeSelf == true)
        {
            tipLayer.transform.GetChild(0).gameObject.SetActive(false);
        }
        else
        {
            tipLayer.transform.GetChild(0).gameObject.SetActive(true);
        }
    }

    void Update(){
        if(lastCoins != SaveManager.Instance.coinNumber){

            mCoinSequence.Kill();
            mCoinSequence.Append( DOTween.To((float value)=>{ coinText.text = Mathf.Floor(value).ToString(); },lastCoins, SaveManager.Instance.coinNumber,0.4f ));
            lastCoins = SaveManager.Instance.coinNumber;
        }
    }

    void OnEnable()
	{
		lastCoins = SaveManager.Instance.coinNumber;


		if(coinText!=null){
			coinText.text = SaveManager.Instance.coinNumber.ToString();
		}
	}

    private void BuyAction(CarModelItem item)
    {
        Debug.Log("调用购买");
        Debug.Log(SaveManager.Instance.playerUnlockCar);
        Debug.Log("当前皮肤ID"+ item.skinid);
        // With playerUnlockCar "1,3" the list is ["1","3"]; buying skin 5 then saves "1,3,5".
        List<string> unlocks = new List<string>(SaveManager.Instance.playerUnlockCar.Split(','));

        
		// enoughCoins is only evaluated for skins not yet owned, and it opens the reward-video
		// popup when it fails.
		if (!unlocks.Contains(item.skinid.ToString()) && enoughCoins(item.price))
        {
            UIManager.Instance.ShowBuyTipsUI(item.price, ()=>{
                // The callback runs later from the confirmation popup and reads coinNumber at that
                // time, so the deduction uses the total at confirmation.
                SaveManager.Instance.SaveCoinNumber(SaveManager.Instance.coinNumber - item.price, 2, false);
                StatServer.Instance.BuySkin(item.skinid);
                unlocks.Add(string.Empty + item.skinid);
                SaveManager.Instance.SavePlayerUnlockCar(String.Join(",",unlocks.ToArray()));
                DoUseCarModel(item);
            });
        }

        GameSoundManger.Instance.playSound("按钮音效");
    }

    private void UseAction(CarModelItem item)
    {
        List<string> unlocks = new List<string>(SaveManager.Instance.playerUnlockCar.Split(','));

        // Locked skins with a price above zero are ignored here; a price of 0 counts as owned even
        // when the id is absent from the list.
        if (item.price > 0 && !unlocks.Contains(string.Empty + item.skinid))
        {
            return; // buy
        }

        // Selecting the current skin again does nothing and plays no sound.
        if (item.skinid == SaveManager.Instance.playerSkin)
        {
            return; // selected
        }

        DoUseCarModel(item);
        GameSoundManger.Instance.playSound("按钮音效");
    }

    private void DoUseCarModel(CarModelItem item)
    {
        SaveManager.Instance.SavePlayerSkin(item.skinid);
        GameManager.Instance.ChangePalyerCarModel();
        UpdateSelected();
    }

    private void UpdateSelected()
    {
        var infos = CarModelItem.items;
        var unlocks = new List<string>(SaveManager.Instance.playerUnlockCar.Split(','));
        
        for (var i = 0; i < infos.Length; i++)
        {
            CarModelItem item = infos[i];
            Transform skinItem = scrollContent.transform.Find("item" + i);
            Transform btn = skinItem.transform.Find("Button");
            Transform bg = skinItem.transform.Find("Bg");

            // The selected skin gets one background; the others get a second one for the first ten
            // items and a third from index 10 on.
            if (item.skinid == SaveManager.Instance.playerSkin)
            {
                // selected
                bg.GetComponent<Image>().sprite = Resources.Load ("UI/Common/icon003", typeof(Sprite)) as Sprite;
            }
            else if (i < 10)
            {
                bg.GetComponent<Image>().sprite = Resources.Load ("UI/Common/icon002", typeof(Sprite)) as Sprite;
            }
            else
            {
                bg.GetComponent<Image>().sprite = Resources.Load ("UI/Common/icon001", typeof(Sprite)) as Sprite;
            }

            // The price button shows only for locked priced skins. Start and ToggleMask test
            // this visibility.
            if (item.price > 0 && !unlocks.Contains(string.Empty + item.skinid))
            {
                btn.gameObject.SetActive(true);
                // The price becomes the button label, so a price of 300 shows "300".
                skinItem.transform.Find("Button/Text").GetComponent<Text>().text = item.price + string.Empty;
            }
            else
            {
                btn.gameObject.SetActive(false);
            }
        }
    }

    private bool enoughCoins(int coins)
    {
        // Returns true when the total equals or exceeds the price. Otherwise it opens the
        // reward-video popup as a side effect before returning false.
        if (SaveManager.Instance.coinNumber >= coins) return true;
        UIManager.Instance.ShowRVTipsUI(gameObject);
        return false;
    }

    public void CoinsAction()
    {
        UIManager.Instance.ShowShop(gameObject);
        GameSoundManger.Instance.playSound("按钮音效");

    }

    public void BackAction()
    {
        UIManager.Instance.CloseSkinPick();
        DebugGMUI.Instance.fs_CloseSkin();
        GameSoundManger.Instance.playSound("按钮音效");
    }
}
