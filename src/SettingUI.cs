 /*
  * Settings panel with toggles for vibration, music and sound effects, plus restore-purchase and
  * leaderboard buttons. Each toggle flips the stored value on SaveManager or GameSoundManger and
  * then redraws all three switch sprites through UpdateToggleImages. A pointer-down on the panel
  * destroys it.
  */
 using UnityEngine;
 using UnityEngine.UI;
 using UnityEngine.EventSystems;
 
 public class SettingUI : MonoBehaviour, IPointerDownHandler
 {
     [Header("震动开关")]
     public Image shakeImg;
 
     [Header("开关图片")]
     public Sprite[] shakeImages;
 
     [Header("音乐")]
     public Image musicImg;
 
     [Header("音乐开关图片")]
     public Sprite[] musicImages;
 
     [Header("音效")]
     public Image soundImg;
 
     [Header("音效开关图片")]
     public Sprite[] soundImages;
	
	 [Header("排行榜")]
	 public GameObject leaderboardGameObject;

    public Text txt3;

    public Text txt13;

     void Start()
     {
        txt3.text = LanguageConfig.getKey("3");
        txt13.text = LanguageConfig.getKey("13");
     }
 
 	public void OnPointerDown(PointerEventData eventData)
 	{
 		// Destroys the whole panel rather than hiding it, so it must be created again to reopen.
 		Destroy(gameObject);
 	}
 
 	public void ChangeShakeAction()
 	{
 		bool b = !SaveManager.Instance.disableShake;
         SaveManager.Instance.SaveShake(b);
 		UpdateToggleImages();
 		GameSoundManger.Instance.playSound("按钮音效");
 	}
 
 
 	public void ChangeMusicAction()
 	{
 		// Any nonzero volume, such as 0.5, becomes 0; only 0 becomes 1.
 		GameSoundManger.Instance.musicVol = GameSoundManger.Instance.musicVol == 0 ? 1 : 0;
 		UpdateToggleImages();
 		GameSoundManger.Instance.playSound("按钮音效");
 	}
 
 
 	public void ChangeSoundAction()
 	{
 		GameSoundManger.Instance.soundsVol = GameSoundManger.Instance.soundsVol == 0 ? 1 : 0;
 		UpdateToggleImages();
 		GameSoundManger.Instance.playSound("按钮音效");
 	}
 
 
    public void RestoreAction()
    {
        GameManager.Instance.IAPRestore();
		GameSoundManger.Instance.playSound("按钮音效");
    }
	
	
	public void LeaderboardAction()
	{
		GameCenterManager.OpenLeaderboard();
		GameSoundManger.Instance.playSound("按钮音效");
	 }
 
 	void OnEnable()
 	{
 		UpdateToggleImages();
		// The leaderboard entry is hidden on every enable.
		leaderboardGameObject.SetActive(false);
		shakeImg.gameObject.SetActive(true);
 	}
 
 	void UpdateToggleImages()
 	{
 		// Index 0 is the off sprite and index 1 the on sprite, so each array needs at least two
 		// entries. Vibration counts as on when disableShake is false.
 		shakeImg.sprite = shakeImages[SaveManager.Instance.disableShake ? 0 : 1];
         musicImg.sprite = musicImages[GameSoundManger.Instance.musicVol == 0 ? 0 : 1];
         soundImg.sprite = soundImages[GameSoundManger.Instance.soundsVol == 0 ? 0 : 1];
 	}
 
 }
