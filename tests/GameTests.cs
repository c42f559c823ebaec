/*
 * Drives the game's scenes frame by frame and checks its rules end to end: bouncing and falling
 * through the tower, combos, death, revive, restart, rating, gift codes, the skin shop and screen
 * fades. Each test begins from Fresh, which reloads the scene and resets static game state, prefs,
 * ad state and the recorded SDK calls. Tests then step frames with Scene.Frames and wait on
 * conditions with Until. Turn sets the tower's Y angle directly, so Die can steer the ball by
 * angle alone. Ad and SDK behaviour is read from the Calls list, which in these tests only Fresh
 * clears.
 */
using System;
using System.Linq;
using BelviNia.TJIOS;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    // The last scene is dropped and its tweens run out; the statics start as at a new launch.
    static Scene Fresh(int ball = 0)
    {
        SceneManager.LoadScene(0);
        Time.timeScale = 1;
        Engine.Frame(5);
        PlayerPrefs.DeleteAll();
        // Prefs are wiped before the skin list reloads, so no skin begins owned because of an
        // earlier test.
        GameManager.CurrentBall = ball;
        SkinConfig.Instance.Infos.Clear();
        SkinConfig.Instance.LoadSkinInfo();
        Sphere.Bo_alive = true;
        Sphere._combo = GameScene.DiedCount = 0;
        GameAddSet.adsState = AdsState.All;
        // Ads start not ready and the call log starts empty, so each test opts in to a ready ad
        // and counts only its own calls.
        TJSDKBase.Instance.AdReady = false;
        TJSDKBase.Instance.Calls.Clear();
        Scene s = Scene.Build();
        s.Frames(1);
        return s;
    }

    /// <summary>
    /// Steps one frame at a time until done holds, giving up after 600 frames; the final assert
    /// fails the test if the condition never came true.
    /// </summary>
    static void Until(Scene s, Func<bool> done)
    {
        for (int i = 0; i < 600 && !done(); i++)
        {
            s.Frames(1);
        }
        Assert.True(done());
    }

    static void Turn(Scene s, float angle) => DateSetting.SetEulerAnglesY(s.Ctrl.Cylinder, angle);

    // Through the gaps of boards 0 and 1 onto board 2's Danger piece.
    static void Die(Scene s)
    {
        Turn(s, 232.5f);
        Until(s, () => GameCtrl.CurrentBoard == s.Ctrl.Boards[2]);
        Turn(s, 37.5f);
        Until(s, () => !Sphere.Bo_alive);
    }

    static SkinItem Cell(Scene s, int i) => s.Shop.skinList[i].GetComponent<SkinItem>();

    /// <summary>
    /// Returns the indices of shop cells whose chosen image object is active, such as the lock or
    /// select image.
    /// </summary>
    static int[] Cells(Scene s, Func<SkinItem, GameObject> image) => Enumerable.Range(0, s.Shop.skinList.Count).Where(i => image(Cell(s, i)).activeSelf).ToArray();

    [Fact]
    public void SkinConfigReadsShippedSkinsUnlockedOnlyWhenPrefIsOne()
    {
        // A pref of 2 does not unlock skin3, only a value of exactly 1 counts, so index 2 is the
        // single unlocked entry among 16 skins priced at 60.
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetInt("skin2", 1);
        PlayerPrefs.SetInt("skin3", 2);
        SkinConfig.Instance.Infos.Clear();
        SkinConfig.Instance.LoadSkinInfo();
        Assert.Equal(Enumerable.Range(0, 16), SkinConfig.Instance.Infos.Select(i => i.Index));
        Assert.All(SkinConfig.Instance.Infos, i => Assert.Equal(60, i.Price));
        Assert.Equal(new[] { 2 }, SkinConfig.Instance.Infos.Where(i => !i.IsLocked).Select(i => i.Index));
    }

    [Fact]
    public void DragTurnsTheTowerThenItGlidesUntilTheNextPress()
    {
        Scene s = Fresh();
        Turn(s, 10);
        Input.mousePosition = new Vector3(540, 960, 0);
        s.Game.PointDown();
        Input.mousePosition = new Vector3(636, 960, 0);
        s.Frames(1);
        // A 96-pixel drag to the right takes the tower from 10 to 336, which is 34 degrees down
        // across 0, checked to three decimals.
        Assert.Equal(336, s.Ctrl.Cylinder.eulerAngles.y, 3);
        s.Game.PointUp();
        s.Frames(3);
        // After release the tower keeps turning down and lands in the 200 to 335 range.
        Assert.InRange(s.Ctrl.Cylinder.eulerAngles.y, 200, 335);
        s.Game.PointDown();
        float held = s.Ctrl.Cylinder.eulerAngles.y;
        s.Frames(10);
        // Pressing again stops the glide, so ten frames later the angle is unchanged.
        Assert.Equal(held, s.Ctrl.Cylinder.eulerAngles.y);
        // Once the glide has run out, a last step across 0 upward, 350 to about 10, glides on upward.
        s.Frames(10);
        Turn(s, 350);
        Input.mousePosition = new Vector3(540, 960, 0);
        s.Game.PointDown();
        Input.mousePosition = new Vector3(484, 960, 0);
        s.Frames(1);
        s.Game.PointUp();
        s.Frames(3);
        // A 56-pixel drag to the left from 350 crosses 0 upward, and the glide must keep going up
        // into the 20 to 90 range.
        Assert.InRange(s.Ctrl.Cylinder.eulerAngles.y, 20, 90);
    }

    [Fact]
    public void BallBouncesFallsThroughGapsSmashesOnComboAndDiesOnDanger()
    {
        Scene s = Fresh();
        Rigidbody rb = s.Ball.GetComponent<Rigidbody>();
        Until(s, () => rb.velocity.y > 0);
        // The first rebound happens at height 0.5 with an upward speed of 11.5.
        Assert.Equal(0.5f, s.Ball.transform.position.y);
        Assert.Equal(11.5f, rb.velocity.y);
        Turn(s, 232.5f);
        Until(s, () => Sphere.Combo == 1);
        Assert.Equal(1, GameManager.Score);
        Assert.Same(s.Ctrl.Boards[1], GameCtrl.CurrentBoard);
        // The first drop through a gap scores 1 and makes board 1 current, and the power effect
        // starts only at combo 2.
        Assert.False(s.Ball.PowerEF.isPlaying);
        Until(s, () => Sphere.Combo == 2);
        Assert.True(s.Ball.PowerEF.isPlaying);
        Until(s, () => Sphere.Combo == 3);
        Until(s, () => rb.velocity.y > 0);
        // After three boards in a row the rebound is slower, 9 instead of 11.5, the score is 4 and
        // the combo resets.
        Assert.Equal(9f, rb.velocity.y);
        Assert.Equal(4, GameManager.Score);
        Assert.Equal(0, Sphere.Combo);
        // The restart layout puts board 3 at -9, so -39 is ten spacings of 3 lower.
        Assert.Equal(-39f, s.Ctrl.Boards[3].transform.position.y);
        // At angle 7.5 the ball lands on a Danger piece, so it stops, the black mask shows and the
        // score text reads 4.
        Turn(s, 7.5f);
        Until(s, () => !Sphere.Bo_alive);
        Assert.Equal(0f, rb.velocity.y);
        Assert.True(s.Game.BlackMask.activeSelf);
        Assert.Equal("4", s.Ctrl.ScoreText.text);
        // Recovering board 9 makes board 0 current again.
        s.Ctrl.Boards[9].Recovery();
        Assert.Same(s.Ctrl.Boards[0], GameCtrl.CurrentBoard);
    }

    [Fact]
    public void GameOverOffersReviveFromThirtyWithAdsOnAndAnInterstitialEveryThirdDeath()
    {
        Scene s = Fresh();
        TJSDKBase.Instance.AdReady = true;
        GameManager.Score = 30;
        // With a score of 30, ads on and an ad ready, both buttons reach full scale by 90 frames,
        // the mask cannot be clicked and the rate panel shows.
        GameCtrl.GameOverEvent();
        s.Frames(90);
        Assert.Equal(1f, s.Game.ReviveTran.localScale.x);
        Assert.Equal(1f, s.Game.RestartTran.localScale.x);
        Assert.False(s.Game.BlackMask.GetComponent<Button>().enabled);
        Assert.True(s.Game.ratePanel.activeSelf);
        // Deaths 2 to 4: the third has an interstitial.
        foreach ((AdsState ads, bool revive, int score, int inserts) in new[] { (AdsState.All, true, 29, 0), (AdsState.All, false, 30, 1), (AdsState.None, true, 30, 1) })
        {
            // Each tuple removes one revive condition in turn: a score of 29, a revive already
            // used, then ads off. ShowInsert counts add up across deaths, so the count is 1 on the
            // third death and still 1 on the fourth.
            GameAddSet.adsState = ads;
            GameCtrl.Bo_revive = revive;
            GameManager.Score = score;
            GameCtrl.GameOverEvent();
            s.Frames(30);
            Assert.Equal(0f, s.Game.ReviveTran.localScale.x);
            Assert.Equal(1f, s.Game.RestartTran.localScale.x);
            Assert.Equal(inserts, TJSDKBase.Instance.Calls.Count(c => c == "ShowInsert"));
        }
    }

    [Fact]
    public void ReviveGoesOnAtOnceWithAdsOffAfterTheAdWithAdsOnAndNotWithoutAd()
    {
        foreach (AdsState ads in new[] { AdsState.None, AdsState.All })
        {
            Scene s = Fresh();
            // With ads off the revive happens at once, and with ads on it follows the rewarded ad,
            // which shows up as ShowIncent in the call log.
            GameAddSet.adsState = ads;
            TJSDKBase.Instance.AdReady = true;
            Die(s);
            s.Game.Revive();
            Transform board = GameCtrl.CurrentBoard.transform;
            Assert.True(Sphere.Bo_alive);
            Assert.False(GameCtrl.Bo_revive);
            Assert.Equal(1, Time.timeScale);
            // The ball sits 0.5 above the current board, and that board has no Danger children
            // left.
            Assert.Equal(board.position.y + 0.5f, s.Ball.transform.position.y);
            Assert.DoesNotContain(Enumerable.Range(0, board.childCount), i => board.GetChild(i).CompareTag("Danger"));
            Assert.Equal(ads == AdsState.All, TJSDKBase.Instance.Calls.Contains("ShowIncent"));
        }
        // Fresh leaves the ad unready, so revive fades in the no-ad notice at time scale 0 and
        // hides it within 90 frames while the ball stays dead.
        Scene n = Fresh();
        Die(n);
        n.Game.Revive();
        n.Frames(6);
        Assert.InRange(n.Game.noAdCG.alpha, 0.1f, 0.9f);
        Assert.Equal(0, Time.timeScale);
        n.Frames(90);
        Assert.False(n.Game.noAdCG.gameObject.activeSelf);
        Assert.False(Sphere.Bo_alive);
    }

    [Fact]
    public void RestartStartsANewRun()
    {
        Scene s = Fresh();
        TJSDKBase.Instance.AdReady = true;
        Die(s);
        GameCtrl.Bo_revive = false;
        s.Game.Restart();
        // Restart puts the ball back at height 4 and the boards at 0, -3 and so on down to -27. It
        // also makes revive available again and shows the banner.
        Assert.Equal(4f, s.Ball.transform.position.y);
        Assert.Equal(0, GameManager.Score);
        Assert.Equal(Enumerable.Range(0, 10).Select(i => i * -3f), s.Ctrl.Boards.Select(b => b.transform.position.y));
        Assert.True(GameCtrl.Bo_revive);
        Assert.False(s.Game.BlackMask.activeSelf);
        Assert.Equal(1, Time.timeScale);
        Assert.Contains("ShowBanner", TJSDKBase.Instance.Calls);
        // The trail stays off for the first frames and is on by frame 10.
        Assert.False(s.Ball.ballTrail.enabled);
        s.Frames(10);
        Assert.True(s.Ball.ballTrail.enabled);
    }

    [Fact]
    public void RatingHidesThePanelForGood()
    {
        Scene s = Fresh();
        Die(s);
        s.Game.RateClick();
        Assert.False(s.Game.ratePanel.activeSelf);
        Assert.Contains("RateGame jiuyou", TJSDKBase.Instance.Calls);
        // A later game over keeps the panel hidden.
        GameCtrl.GameOverEvent();
        Assert.False(s.Game.ratePanel.activeSelf);
    }

    [Fact]
    public void GiftCodePaysOncePerTokenAndRefreshesTheShop()
    {
        Scene s = Fresh();
        s.Shop.OpenScene();
        s.Gift.gameObject.SetActive(true);
        Func<string, string> redeem = code =>
        {
            s.Gift.inputField.text = code;
            s.Gift.CheckPassword();
            return s.Gift.promptText.text;
        };
        Assert.True(Cell(s, 8).lockImage.gameObject.activeSelf);
        // The first valid code pays 10 gold and unlocks skin 8. A second code with the same prefix
        // gets a different refusal than malformed codes do, and neither pays anything.
        Assert.Equal("恭喜，兑换成功", redeem("AHLQQ12"));
        Assert.Equal(10, GameManager.Gold);
        Assert.False(Cell(s, 8).lockImage.gameObject.activeSelf);
        Assert.Equal("恭喜获得\n10金币\n雪花皮肤", s.Gift.infoText.text);
        Assert.Equal("你已经兑换过了！", redeem("AHLQQ77"));
        Assert.Equal("兑换码错误！", redeem("XHLQQ1"));
        Assert.Equal("兑换码错误！", redeem("CHLQQab"));
        Assert.Equal(10, GameManager.Gold);
    }

    [Fact]
    public void ShopBuysWithSixtyGoldAndEquipsOwnedSkins()
    {
        Scene s = Fresh();
        PlayerPrefs.SetInt("skin5", 1);
        SkinConfig.Instance.Infos.Clear();
        SkinConfig.Instance.LoadSkinInfo();
        GameManager.Gold = 70;
        s.Shop.OpenScene();
        // Skin5 is owned by pref, so 15 of the 16 cells show a lock.
        Assert.Equal(15, Cells(s, c => c.lockImage.gameObject).Length);
        Assert.DoesNotContain(5, Cells(s, c => c.lockImage.gameObject));
        Cell(s, 3).BuySkin();
        // Buying skin 3 costs 60 of the 70 gold and equips it.
        Assert.Equal(10, GameManager.Gold);
        Assert.Equal(1, PlayerPrefs.GetInt("skin3"));
        Assert.Equal(new[] { 3 }, Cells(s, c => c.selectImage.gameObject));
        Cell(s, 4).BuySkin();
        // With only 10 gold left, skin 4 stays locked and skin 3 stays equipped.
        Assert.Equal(10, GameManager.Gold);
        Assert.Equal(3, GameManager.CurrentBall);
        Assert.Contains(4, Cells(s, c => c.lockImage.gameObject));
        // Selecting the owned skin 5 equips it.
        Cell(s, 5).BuySkin();
        Assert.Equal(new[] { 5 }, Cells(s, c => c.selectImage.gameObject));
        Assert.Equal(5, GameManager.CurrentBall);
    }

    [Fact]
    public void SkinnedBallStartsAndRestartsWithoutEffects()
    {
        Scene s = Fresh(3);
        // Skin 3 sets a texture named skin3 and turns off the jump effect, the power effect and
        // the trail, and the trail stays off 30 frames after a restart.
        Assert.Equal("skin3", s.Ball.mMaterial.mainTexture.name);
        Assert.False(s.Ball.JumpEffect.gameObject.activeSelf);
        Assert.False(s.Ball.PowerEF.gameObject.activeSelf);
        Assert.False(s.Ball.ballTrail.enabled);
        Die(s);
        s.Game.Restart();
        s.Frames(30);
        Assert.False(s.Ball.ballTrail.enabled);
    }

    [Fact]
    public void ScreensFadeInUnscaledAndLeavingClosesTheBanner()
    {
        Scene s = Fresh();
        // The fade still advances at time scale 0, so it runs on unscaled time. Raycasts are
        // refused mid-fade and accepted by frame 18.
        Time.timeScale = 0;
        s.Shop.OpenScene();
        s.Frames(6);
        Assert.InRange(s.Shop.CG.alpha, 0.1f, 0.9f);
        Assert.False(s.Shop.IsRaycastLocationValid(new Vector2(), null));
        s.Frames(12);
        Assert.True(s.Shop.IsRaycastLocationValid(new Vector2(), null));
        // Leaving logs only CloseBanner and deactivates the game controller.
        s.Game.ChangeScene();
        Assert.Equal(new[] { "CloseBanner" }, TJSDKBase.Instance.Calls);
        Assert.False(s.Ctrl.gameObject.activeInHierarchy);
    }
}
