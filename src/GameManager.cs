using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The round: lives, kills, the continue after a loss, the skin on the player's car and coin packs
/// bought through the store.
/// </summary>
public class GameManager : MonoBehaviour
{
    public static GameManager Instance;

    public GameState gameState;

    public float leftTime;

    [Header("继续游戏面板")]
    public GameObject rewardADUI;

    [Header("复活倒计时")]
    public GameObject reviveTimeUI;

    public Transform uiLayer;

    [Header("玩家赛车")]
    public Image playerCar;

    private int killNum;

    private int leftLife;

    void Awake()
    {
        Instance = this;
        CarModelItem.LoadJson();
    }

    void Start()
    {
        ChangePalyerCarModel();
    }

    public int GetKillNum()
    {
        return killNum;
    }

    public int PlayerLeftLife()
    {
        return leftLife;
    }

    /// <summary>
    /// 继续游戏: play resumes with these lives, the kills grow by score, and the revive countdown shows.
    /// </summary>
    public void SetPlayerLeftLife(int life, int score)
    {
        leftLife = life;
        killNum += score;
        gameState = GameState.GameStatePlaying;
        rewardADUI.SetActive(false);
        Instantiate(reviveTimeUI, uiLayer);
    }

    /// <summary>
    /// 回到首页, ready for the next round.
    /// </summary>
    public void nextloop()
    {
        rewardADUI.SetActive(false);
        killNum = 0;
        leftLife = 0;
        leftTime = GameConfig.arenaTime;
        gameState = GameState.GameStateHome;
        UIManager.Instance.hasRewardAD = false;
    }

    /// <summary>
    /// The pack's coins are added only when the store answers paid.
    /// </summary>
    public void IAPWithProductID(string id)
    {
        if (IAPItem.items == null)
        {
            IAPItem.LoadJson();
        }
        IAPItem item = Array.Find(IAPItem.items, i => i.id == id);
        if (Store.Buy(id))
        {
            SaveManager.Instance.SaveCoinNumber(SaveManager.Instance.coinNumber + item.coins, 1, true);
        }
    }

    public void IAPRestore()
    {
        Store.Restore();
    }

    public void ChangePalyerCarModel()
    {
        playerCar.sprite = Resources.Load("UI/Skin/" + SaveManager.Instance.playerSkin, typeof(Sprite)) as Sprite;
    }
}
