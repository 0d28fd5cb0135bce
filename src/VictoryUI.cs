/*
 * On each enable, the victory screen shows one of four localized tips chosen at random and plays a
 * sound three times.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class VictoryUI : MonoBehaviour
{

    [Header("胜利文本")]
    public Text victoryTipGameObject;

    public Text txt21;

    IEnumerator playEff(){
        GameSoundManger.Instance.playSound("礼炮音效");
        // With 0.8 s waits, the sounds play at 0, 0.8 and 1.6 s after enabling.
        yield return new WaitForSeconds(0.8f);
        GameSoundManger.Instance.playSound("礼炮音效");
        yield return new WaitForSeconds(0.8f);
        GameSoundManger.Instance.playSound("礼炮音效");
    }

    void OnEnable()
    {
        string[] tips = new string[]{"22","23","24","25"};
        // Random.Range with ints excludes the maximum, so the index runs from 0 to 3.
        victoryTipGameObject.text = LanguageConfig.getKey(tips[UnityEngine.Random.Range(0,tips.Length)]);
        
        StartCoroutine(playEff());

        txt21.text = LanguageConfig.getKey("21");
    }
}
