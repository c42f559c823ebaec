/*
 * Redeems gift codes typed into an input field. The text must hold one of four letter codes plus a
 * number from 1 to 9999, and each code grants 10 gold and unlocks one skin, once. The matched
 * code's position in infos picks the reward and the once-only record kept through GameManager.
 * Success refreshes every skin item on the choose screen and opens the info panel, while each
 * failure shows a message in the prompt for 3 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using BelviNia.TJIOS;
using UnityEngine;
using UnityEngine.UI;

public class GiftPackage : MonoBehaviour
{

    public Text promptText;
    public InputField inputField;
    public Text infoText;
    public GameObject infoPanel;
    string[] infos = new string[] { "AHLQQ", "BHLQQ", "CHLQQ", "DHLQQ" };

    private void Awake()
    {
        promptText.text = "请在下方输入兑换码";
        // Five code letters plus up to four digits fill the limit of 9, which matches the 9999
        // upper bound.
        inputField.characterLimit = 9;
    }
    private void OnEnable()
    {
        promptText.text = "请在下方输入兑换码";
    }
    private void OnDisable()
    {
        inputField.text = string.Empty;
    }

    public void CheckPassword()
    {
        string mysrt = inputField.text;
        bool bo = false;
        for (int i = 0; i < infos.Length; i++)
        {
            // Contains matches anywhere in the text. Extra characters pass this check but are left
            // in the number part later and fail the parse.
            if (mysrt.Contains(infos[i]))
            {
                bo = true;
            }
        }
        if (bo == false)
        {
            StartCoroutine(PromitText("兑换码错误！"));
            return;
        }
        string prefix = string.Empty;
        string mstr = string.Empty;
        // If several codes match, the last one in infos wins. For "AHLQQ42" the prefix is "1" and
        // the number part is "42".
        for (int i = 0; i < infos.Length; i++)
        {
            if (mysrt.Contains(infos[i]))
            {
                prefix = (i + 1).ToString();
                mstr = mysrt.Replace(infos[i], string.Empty);
            }
        }
        int parseInt;
        try
        {
            // int.Parse throws on an empty or non-numeric remainder, such as the letters alone.
            // That case shows the same message as an unknown code.
            parseInt = int.Parse(mstr);
        }
        catch (System.Exception e)
        {
            StartCoroutine(PromitText("兑换码错误！"));
            Debug.Log("兑换码数字错误" + e);
            return;
        }
        if (parseInt >= 1 && parseInt <= 9999)
        {
            // The redemption key is the prefix plus "1", whatever the number was. "AHLQQ1" and
            // "AHLQQ42" share key "11", so only the first one redeems.
            int count = 1;
            switch (prefix)
            {
                case "1":
                    if (!GameManager.IsGiftPackage(prefix + count))
                    {
                        GameManager.Gold += 10;
                        PlayerPrefs.SetInt("skin8", 1);
                        GameManager.SetGiftPackage(prefix + count, "true");
                        StartCoroutine(PromitText("恭喜，兑换成功"));
                        ShowInfo("恭喜获得\n10金币\n雪花皮肤");
                    }
                    else
                    {
                        StartCoroutine(PromitText("你已经兑换过了！"));
                        return;
                    }
                    break;
                case "2":
                    if (!GameManager.IsGiftPackage(prefix + count))
                    {
                        GameManager.Gold += 10;
                        PlayerPrefs.SetInt("skin15", 1);
                        GameManager.SetGiftPackage(prefix + count, "true");
                        StartCoroutine(PromitText("恭喜，兑换成功"));
                        ShowInfo("恭喜获得\n10金币\n精灵球皮肤");
                    }
                    else
                    {
                        StartCoroutine(PromitText("你已经兑换过了！"));
                        return;
                    }
                    break;
                case "3":
                    if (!GameManager.IsGiftPackage(prefix + count))
                    {
                        GameManager.Gold += 10;
                        PlayerPrefs.SetInt("skin2", 1);
                        GameManager.SetGiftPackage(prefix + count, "true");
                        StartCoroutine(PromitText("恭喜，兑换成功"));
                        ShowInfo("恭喜获得\n10金币\n皮球皮肤");
                    }
                    else
                    {
                        StartCoroutine(PromitText("你已经兑换过了！"));
                        return;
                    }
                    break;
                case "4":
                    if (!GameManager.IsGiftPackage(prefix + count))
                    {
                        GameManager.Gold += 10;
                        PlayerPrefs.SetInt("skin3", 1);
                        GameManager.SetGiftPackage(prefix + count, "true");
                        StartCoroutine(PromitText("恭喜，兑换成功"));
                        ShowInfo("恭喜获得\n10金币\n黄糖果皮肤");
                    }
                    else
                    {
                        StartCoroutine(PromitText("你已经兑换过了！"));
                        return;
                    }
                    break;

            }
        }
    }
    public void CancelClick()
    {
        gameObject.SetActive(false);
    }
    IEnumerator PromitText(string str)
    {
        promptText.text = str;
        // Scaled time is used here. Overlapping calls each restore the default prompt when their
        // own 3 seconds end.
        yield return new WaitForSeconds(3);
        promptText.text = "请在下方输入兑换码";


    }
    void ShowInfo(string str)
    {
        infoPanel.SetActive(true);
        TJSDKBase.Instance.AnalyzeEvent("DHTB_DH");
        // Each item re-reads its PlayerPrefs key, so the newly unlocked skin shows as owned
        // without rebuilding the list.
        if (ChooseScene.instance.skinList.Count > 0)
        {
            for (int i = 0; i < ChooseScene.instance.skinList.Count; i++)
            {
                ChooseScene.instance.skinList[i].GetComponent<SkinItem>().UpdateSkin();
            }
        }

        infoText.text = str;
    }
    public void IncentOk()
    {
        infoPanel.SetActive(false);
    }
}
