/*
 * Runs a continue-game panel. Toggles record a choice in selectID, and NoAction sends it to the
 * paid extra-life option, the paid score option, or a free one-life restart. Paid options go
 * through enoughCoins, which either deducts 200 coins or opens the coin-tips panel. BeginGame then
 * sets lives and score, resets the arena time and marks the reward as used. The coin label
 * refreshes on enable and every frame, so spending shows at once.
 */
using UnityEngine;
using UnityEngine.UI;

public class RewardADUI : MonoBehaviour
{
    public Text txt50;
    public Text txt52;
    public Text txt53;
    public Text txt54;
    public Text txt67;
    public Text coinText;
    private int selectID;

    private void Start()
    {
            txt50.text = LanguageConfig.getKey("50");
            txt52.text = LanguageConfig.getKey("52");
            txt53.text = LanguageConfig.getKey("53");
            txt54.text = LanguageConfig.getKey("54");
            coinText.text = SaveManager.Instance.coinNumber.ToString();
            txt67.text = LanguageConfig.getKey("67");
        }

        // Update is called once per frame
        void Update()
    {
            coinText.text = SaveManager.Instance.coinNumber + "";
    }
    
    void OnEnable()
    {
        coinText.text = SaveManager.Instance.coinNumber.ToString();
    }

    /// <summary>
    /// 获得生命
    /// </summary>
    public void LifeAction()
    {
        if (enoughCoins(200, 4))
        {
            // Continues with two lives; the 200 coins were already deducted by enoughCoins with
            // type 4.
            BeginGame(2);     
        }
        GameSoundManger.Instance.playSound("按钮音效"); 
    }
    /// <summary>
    /// 获得分数
    /// </summary>
    public void ScoreAction()
    {
        if (enoughCoins(200, 5))
        {
            // One life plus a score argument of 1, after 200 coins were deducted with type 5.
            BeginGame(1,1);
        }
        GameSoundManger.Instance.playSound("按钮音效");
    }

    public void togLife(bool open)
    {
        if (open)
        {
            selectID = 0;
        }
        GameSoundManger.Instance.playSound("按钮音效");
    }
    public void togScore(bool open)
    {
        if (open)
        {
            selectID = 1;
        }
        GameSoundManger.Instance.playSound("按钮音效");
    }
    public void togNo(bool open)
    {
        if (open)
        {
            // Value 3 matches neither 0 nor 1, so NoAction takes its free one-life branch.
            selectID = 3;
        }
        GameSoundManger.Instance.playSound("按钮音效");
    }

    /// <summary>
    /// 结束奖励
    /// </summary>
    public void NoAction()
    {
        // selectID starts at 0, so with no toggle chosen this runs the paid life option.
        if (selectID == 0)
        {
            LifeAction();
        }
        else if (selectID == 1)
        {
            ScoreAction();
        }
        else
        {   
                BeginGame(1);
            GameSoundManger.Instance.playSound("按钮音效");
        }
    }
    /// <summary>
    /// 开始继续游戏
    /// </summary>
    /// <param name="life">生命值</param>
    /// <param name="score">分数</param>
    private void BeginGame(int life,int score = 0) {
        StatServer.Instance.BeginGame(1, 0);
        GameManager.Instance.SetPlayerLeftLife(life, score);
        // Restarts the arena clock at the full configured time for the continued round.
        GameManager.Instance.leftTime = GameConfig.arenaTime;
        UIManager.Instance.hasRewardAD = true;
        GameSoundManger.Instance.playSound("按钮音效");
    }

		public void backHomeAction()
		{
			GameManager.Instance.nextloop ();
			GameSoundManger.Instance.playSound("按钮音效");
		}


		/// <summary>
		/// Deducts only when the balance covers the cost, and passes type on to SaveCoinNumber. For
		/// example, 250 coins against a cost of 200 saves 50 and returns true. With 150 coins
		/// nothing is saved, and the tips panel is shown with this panel passed to it.
		/// </summary>
		private bool enoughCoins(int coins, int type)
		{
			if (SaveManager.Instance.coinNumber >= coins)
			{
				SaveManager.Instance.SaveCoinNumber(SaveManager.Instance.coinNumber-coins,type,false);
				return true;
			}

			//不够，添加金币界面
			UIManager.Instance.ShowRVTipsUI(gameObject);
			return false;
		}
}
