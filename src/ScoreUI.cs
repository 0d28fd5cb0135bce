 /*
  * Displays the player's kill count and remaining lives, each prefixed with a localized label, and
  * rewrites both texts every frame.
  */
 using UnityEngine;
 using UnityEngine.UI;
 
 public class ScoreUI : MonoBehaviour
 {
 
     [Header("杀敌数")]
     public Text scoreTxt;
 
     [Header("生命数")]
     public Text lifeTxt;
 
     void Start()
     {
     }
 
     void Update()
    {
        scoreTxt.text = LanguageConfig.getKey("16") + ": " + GameManager.Instance.GetKillNum();
        lifeTxt.text = LanguageConfig.getKey("58") +  ": " + GameManager.Instance.PlayerLeftLife();
     }
     private void OnEnable()
     {
        // Filling the texts on enable means they are correct before the first Update runs.
        lifeTxt.text = LanguageConfig.getKey("58") + ": " + GameManager.Instance.PlayerLeftLife();
        scoreTxt.text = LanguageConfig.getKey("16") + ": " + GameManager.Instance.GetKillNum();
     }

}
