/*
 * Counts down a revive timer. The length comes from the cooldown entry for the saved cooldown
 * level, and the remaining seconds are shown each frame. Its own object is destroyed once time
 * runs out or the game leaves the playing state.
 */
using UnityEngine;
using UnityEngine.UI;

public class ReviveTimeUI : MonoBehaviour
{

    public GameObject timeObj;
    public Text titletxt;

    private float leftTime;

    void Start()
    {
        leftTime = float.Parse(CoolDownItem.GetCoolDownItem(SaveManager.Instance.coolDownLevel).ReviveTime);
        timeObj.GetComponent<Text>().text = (leftTime - 1) + "";
        titletxt.text = LanguageConfig.getKey("31");
    }

    // Update is called once per frame
    void Update()
    {
        leftTime -= Time.deltaTime;
        if (leftTime <= 0 || GameManager.Instance.gameState != GameState.GameStatePlaying)
        {
            Destroy(gameObject);
        }
        else
        {
            timeObj.GetComponent<Text>().text = leftTime.ToString("0.0");
        }
    }
}
