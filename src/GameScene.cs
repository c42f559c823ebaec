/*
 * Runs the in-game UI. A drag turns the tower cylinder, and releasing lets the turn coast to a
 * stop. The game-over panel offers revive, restart and rating. PointDown records the starting
 * pointer x and cylinder angle, Update sets the angle each frame while the pointer is held, and
 * PointUp decays the last frame's step through a tween. GameOver and GameStart follow GameCtrl
 * events while enabled, and Revive and Restart raise GameCtrl events back. Ad calls branch on
 * GameAddSet.adsState, and Sphere.Bo_alive and Time.timeScale gate input and timers.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using BelviNia.TJIOS;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameScene : SceneCtrl
{

    public Camera UICamera;
    /// <summary>
    /// Static, so it keeps counting across scene loads. GameOver uses it to show an interstitial on
    /// every third death.
    /// </summary>
    public static int DiedCount = 0;
    public GameObject BlackMask;
    public GameObject RecordText;
    public GameObject ratePanel;
    public GameObject ScoreText;
    public Button rateCloseBtn;
    public Button rateOkBtn;
    public Transform ReviveTran, RestartTran;
    public CanvasGroup noAdCG;

    float StartX;
    float StartAngleY;
    float AngleSpeed;
    bool fingerdown = false;
    private void OnEnable()
    {
        GameCtrl.GameOverEvent += GameOver;
        GameCtrl.GameStartEvent += GameStart;
    }
    private void OnDisable()
    {
        GameCtrl.GameOverEvent -= GameOver;
        GameCtrl.GameStartEvent -= GameStart;

        if (GameAddSet.adsState == AdsState.All)
        {
            TJSDKBase.Instance.CloseBanner();
        }
    }
    private void Update()
    {
        if (fingerdown)
        {
            if (Sphere.Bo_alive == false) return;
            // Rotation is absolute from the press, not added per frame. The horizontal world
            // distance since PointDown, times 68 degrees, is subtracted from the angle at press
            // time, so dragging 0.5 units right from 100 ends at 66.
            float dragDistance = UICamera.ScreenToWorldPoint(Input.mousePosition).x - StartX;
            float mOriginalAngle = GameCtrl.instance.Cylinder.eulerAngles.y;
            float mEndAngle = StartAngleY - dragDistance * 68;

            // The C# float remainder keeps the sign, so -30 % 360 is -30. Adding 360 brings both
            // angles into 0 to 360 before they are subtracted.
            mOriginalAngle = mOriginalAngle % 360;
            mOriginalAngle += mOriginalAngle < 0 ? 360 : 0;
            mEndAngle = mEndAngle % 360;
            mEndAngle += mEndAngle < 0 ? 360 : 0;
            AngleSpeed = mEndAngle - mOriginalAngle;

            // AngleSpeed is this frame's signed step, kept for the release glide. A step beyond
            // 180 either way is taken as the shorter turn the other way. From 10 to 350 gives 340,
            // which becomes -20; from 350 to 10 gives -340, which becomes 20.
            AngleSpeed = AngleSpeed % 360;
            AngleSpeed = AngleSpeed - (AngleSpeed > 180 ? 360 : 0) + (AngleSpeed < -180 ? 360 : 0);

            DateSetting.SetEulerAnglesY(GameCtrl.instance.Cylinder, mEndAngle);
        }
    }
    void GameStart()
    {
        RecordText.SetActive(false);
        ScoreText.gameObject.SetActive(true);
    }
    void GameOver()
    {
        fingerdown = false;
        ScoreText.gameObject.SetActive(false);

        // Stops scale tweens still running from an earlier death, so the scales set below are not
        // overwritten.
        ReviveTran.DOKill();
        RestartTran.DOKill();

        RestartTran.localScale = Vector3.zero;
        // The mask's button stays enabled only once the revive has already been used.
        BlackMask.GetComponent<Button>().enabled = GameCtrl.Bo_revive ? false : true;
        ++DiedCount;
        switch (GameAddSet.adsState)
        {
            case AdsState.All:
                // The revive offer appears only while the revive is unused and the score is at
                // least 30. The restart button then pops in after a 1 second delay, so the revive
                // is seen first.
                if (GameCtrl.Bo_revive && GameManager.Score >= 30)
                {

                    ReviveTran.DOScale(Vector3.one, 0.2f).ChangeStartValue(Vector3.zero).SetEase(Ease.OutBack);
                    RestartTran.DOScale(Vector3.one, 0.2f).SetEase(Ease.OutBack).SetDelay(1);
                }
                else
                {
                    // On the 3rd, 6th, 9th death and so on, an interstitial is shown if one is
                    // loaded.
                    if ((DiedCount % 3 == 0) && TJSDKBase.Instance.IsInsertReady())
                    {
                        TJSDKBase.Instance.ShowInsert(null);
                    }
                    TJSDKBase.Instance.CloseBanner();
                    ReviveTran.localScale = Vector3.zero;
                    RestartTran.DOScale(Vector3.one, 0.2f).SetEase(Ease.OutBack);
                }
                break;
            case AdsState.None:
                ReviveTran.localScale = Vector3.zero;
                RestartTran.DOScale(Vector3.one, 0.2f).SetEase(Ease.OutBack);
                break;

        }
        if (GameAddSet.IsGame())
        {
            ratePanel.SetActive(true);
        }


        BlackMask.SetActive(true);
    }
    public void Revive()
    {
        // Freezes gameplay while the rewarded ad runs. Only the reward path and the no-ads path
        // set it back to 1.
        Time.timeScale = 0;
        switch (GameAddSet.adsState)
        {
            case AdsState.All:
                if (TJSDKBase.Instance.IsIncentReady())
                {
                    TJSDKBase.Instance.ShowIncent(b =>
                    {
                        if (b)
                        {
                            Time.timeScale = 1;
                            GameCtrl.Bo_revive = false;
                            RecordText.SetActive(false);
                            ScoreText.gameObject.SetActive(true);
                            BlackMask.SetActive(false);
                            GameCtrl.GameReviveEvent();//重建事件码
                        }
                        else
                        {
                            StartCoroutine(ShowNoAd());
                        }
                    });
                }
                else
                {
                    StartCoroutine(ShowNoAd());
                }
                break;
            case AdsState.None:
                Time.timeScale = 1;
                GameCtrl.Bo_revive = false;
                RecordText.SetActive(false);
                ScoreText.gameObject.SetActive(true);
                BlackMask.SetActive(false);
                GameCtrl.GameReviveEvent();//重建事件码
                break;

        }
    }
    /// <summary>
    /// Fades the notice in over 0.2 seconds, puts it in front of its siblings and hides it after
    /// 1.5 seconds. The realtime wait and SetUpdate(true) keep both working while Revive has
    /// Time.timeScale at 0.
    /// </summary>
    IEnumerator ShowNoAd()
    {
        noAdCG.DOKill();
        noAdCG.alpha = 0;
        noAdCG.gameObject.SetActive(true);
        noAdCG.gameObject.transform.SetAsLastSibling();
        noAdCG.DOFade(1, 0.2f).SetUpdate(true).SetEase(Ease.Linear);
        yield return new WaitForSecondsRealtime(1.5f);
        noAdCG.gameObject.SetActive(false);
    }
    public void Restart()
    {
        GameCtrl.GameRestartEvent();//重建事件码
        GameCtrl.instance.GameInit();

        BlackMask.SetActive(false);
        Time.timeScale = 1;

        switch (GameAddSet.adsState)
        {
            case AdsState.All:
                if (TJSDKBase.Instance.IsBannerReady())
                {
                    TJSDKBase.Instance.ShowBanner();
                }
                break;
            case AdsState.None:
                break;

        }
    }
    public void ChangeScene()
    {
        SceneManager.LoadScene(0);
    }
    public void PointDown()
    {
        fingerdown = true;
        StartAngleY = GameCtrl.instance.Cylinder.transform.eulerAngles.y;
        StartX = UICamera.ScreenToWorldPoint(Input.mousePosition).x;
    }
    public void PointUp()
    {
        fingerdown = false;
        if (Sphere.Bo_alive == false) return;

        // Tweens AngleSpeed from the last frame's step down to 0 over 0.3 seconds and adds the
        // current value to the cylinder angle on each update, so the turn slows to a stop. A new
        // press stops the steps from being applied, though the tween itself keeps running.
        DOTween.To(() => AngleSpeed, x => AngleSpeed = x, 0, 0.3f).OnUpdate(() =>
        {
            if (!fingerdown)
            {
                DateSetting.SetEulerAnglesY(GameCtrl.instance.Cylinder, GameCtrl.instance.Cylinder.eulerAngles.y + AngleSpeed);
            }
        });
    }

    public void Drag()
    {
    }
    public void RateClick()
    {
        TJSDKBase.Instance.RateGame(BelviNia.Rate.RateApp.Channel.jiuyou);
        ratePanel.SetActive(false);
        PlayerPrefs.SetString("isgame", "false");
    }
    public void CloseRateClick()
    {
        ratePanel.SetActive(false);
    }

    public void CloseWatch()
    {
        ReviveTran.localScale = Vector3.zero;
    }

}
