/*
 * Shows one skin in the choose-screen list and handles taps on it. A locked skin is bought for 60
 * gold and then equipped, and an owned one is simply equipped. Ownership lives in PlayerPrefs
 * under "skin" plus the index, and the equipped skin is GameManager.CurrentBall, whose item in
 * ChooseScene.skinList carries the select mark.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class SkinItem : MonoBehaviour
{
    public Image ballImage;
    public Image lockImage;
    public Image selectImage;
    SkinInfo skinInfo;
    public GameObject priceGO;
    public void InitSkin(SkinInfo si)
    {
        skinInfo = si;
        if (!skinInfo.IsLocked)
        {
            priceGO.SetActive(false);
        }
        // The sprite path uses the same index as the PlayerPrefs key, so index 8 loads
        // skins/skin8.
        ballImage.sprite = Resources.Load<Sprite>("skins/skin" + skinInfo.Index);
        lockImage.gameObject.SetActive(skinInfo.IsLocked);
        if (skinInfo.Index == GameManager.CurrentBall)
        {
            selectImage.gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// Only hides the price and only turns the select mark on. It never shows the price again or
    /// clears the mark.
    /// </summary>
    public void UpdateSkin()
    {
        if (PlayerPrefs.GetInt("skin" + skinInfo.Index) == 1)
        {
            skinInfo.IsLocked = false;
        }
        else
        {
            skinInfo.IsLocked = true;
        }
        if (!skinInfo.IsLocked)
        {
            priceGO.SetActive(false);
        }
        lockImage.gameObject.SetActive(skinInfo.IsLocked);
        if (skinInfo.Index == GameManager.CurrentBall)
        {
            selectImage.gameObject.SetActive(true);
        }
    }
    public void BuySkin()
    {
        if (skinInfo.IsLocked)
        {
            // With 75 gold a purchase leaves 15. With less than 60, tapping a locked skin does
            // nothing.
            if (GameManager.Gold >= 60)
            {
                skinInfo.IsLocked = false;
                GameManager.Gold -= 60;
                PlayerPrefs.SetInt("skin" + skinInfo.Index, 1);
                lockImage.gameObject.SetActive(skinInfo.IsLocked);
                priceGO.SetActive(false);
                // Clears the mark on whichever item shows the currently equipped skin, so the mark
                // moves to this item.
                for (int i = 0; i < ChooseScene.instance.skinList.Count; i++)
                {
                    if (ChooseScene.instance.skinList[i].GetComponent<SkinItem>().skinInfo.Index == GameManager.CurrentBall)
                    {
                        ChooseScene.instance.skinList[i].GetComponent<SkinItem>().selectImage.gameObject.SetActive(false);
                    }

                }
                GameManager.CurrentBall = skinInfo.Index;
                selectImage.gameObject.SetActive(true);

            }
        }
        else
        {
            for (int i = 0; i < ChooseScene.instance.skinList.Count; i++)
            {
                if (ChooseScene.instance.skinList[i].GetComponent<SkinItem>().skinInfo.Index == GameManager.CurrentBall)
                {
                    ChooseScene.instance.skinList[i].GetComponent<SkinItem>().selectImage.gameObject.SetActive(false);
                }

            }
            GameManager.CurrentBall = skinInfo.Index;
            selectImage.gameObject.SetActive(true);
        }

    }

}
