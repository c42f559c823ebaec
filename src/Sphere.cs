/*
 * Drives the bouncing ball. It adds extra downward force, counts the boards it falls past as a
 * combo, and on each collision breaks the board, ends the game on a Danger hit, or bounces up. The
 * static Bo_alive flag, also read by GameScene, gates all of this; death clears it, and the
 * restart and revive handlers, subscribed to GameCtrl events while enabled, set it again. The
 * Combo setter reaches effects through the instance set in Awake.
 */
using DG.Tweening;
using System;
using UnityEngine;

public class Sphere : MonoBehaviour
{
    public static bool Bo_alive = true;//可用

    public static Sphere instance;


    public Transform SphereSkin;
    public SpriteRenderer SRCollisionEffect;
    public ParticleSystem JumpEffect, PowerEF;
    public TrailRenderer ballTrail;

    public static int _combo;//连击
    private Rigidbody _rb;//小球刚体
    public Material mMaterial;
    /// <summary>
    /// Combo++ also runs this setter, so each step takes the switch. At 2 the power effect starts,
    /// at 3 it and the emission turn red, and 0 restores grey and stops it; other values are only
    /// stored.
    /// </summary>
    public static int Combo
    {
        get
        {
            return _combo;

        }
        set
        {

            _combo = value;
            switch (value)
            {
                case 0:
                    instance.PowerEF.startColor = new Color32(255, 81, 81, 200);
                    instance.mMaterial.SetColor("_EmissionColor", new Color(0.161f, 0.161f, 0.161f, 1f));
                    instance.PowerEF.Stop();
                    break;
                case 2:
                    instance.PowerEF.Play();
                    break;
                case 3:
                    instance.PowerEF.startColor = new Color32(255, 0, 0, 200);
                    instance.mMaterial.SetColor("_EmissionColor", Color.red);
                    break;
            }

        }
    }
    // 小球刚体
    private Rigidbody mRigidbody
    {
        get
        {
            if (!_rb)
            {
                //如果没有赋值引用，则获取自身的小球刚体
                _rb = GetComponent<Rigidbody>();
            }
            return _rb;
        }
    }
    private void Awake()
    {
        instance = this;
    }
    private void OnEnable()
    {
        GameCtrl.GameRestartEvent += GameRestart;
        GameCtrl.GameReviveEvent += GameRevive;
        // The texture uses the same skins/skin index as the menu sprite. Any skin but 0 also loses
        // the jump and power effects and the trail.
        Texture2D tex2D = Resources.Load("skins/skin" + GameManager.CurrentBall) as Texture2D;
        instance.mMaterial.mainTexture = tex2D;
        if (GameManager.CurrentBall != 0)
        {
            JumpEffect.gameObject.SetActive(false);
            PowerEF.gameObject.SetActive(false);
            SphereSkin.GetComponent<TrailRenderer>().enabled = false;
        }
    }
    private void OnDisable()
    {
        GameCtrl.GameRestartEvent -= GameRestart;
        GameCtrl.GameReviveEvent -= GameRevive;
    }
    private void GameRevive()
    {
        GameCtrl.CurrentBoard.ChangeToNormal();
        Bo_alive = true;
        DateSetting.SetPositionY(transform, GameCtrl.CurrentBoard.transform.position.y + 0.5f);
        mRigidbody.velocity = Vector3.up * 11.5f;

    }
    private void GameRestart()
    {
        // The trail is off while the ball jumps to y 4 and comes back after 0.1 seconds, so the
        // jump leaves no streak. EnableTrail keeps it off for skins other than 0.
        SphereSkin.GetComponent<TrailRenderer>().enabled = false;
        DateSetting.SetPositionY(transform, 4f);
        Bo_alive = true;
        Invoke("EnableTrail", 0.1f);
    }
    void EnableTrail()
    {
        if (GameManager.CurrentBall != 0) return;
        SphereSkin.GetComponent<TrailRenderer>().enabled = true;
    }

    private void Update()
    {
        if (Bo_alive == false) return;
        // Dropping below the current board counts as passing it: the combo grows and the board
        // goes to Recovery.
        if (transform.position.y < GameCtrl.CurrentBoard.transform.position.y)
        {
            Combo++;
            GameCtrl.CurrentBoard.Recovery();
        }
        if (Bo_alive)
        {
            // Extra gravity is added only while falling slower than 15 units per second.
            if (mRigidbody.velocity.y > -15f)
            {
                mRigidbody.AddForce(Vector3.down * 27.3f);
            }
        }
    }

    private void OnCollisionEnter(Collision other)
    {
        if (Bo_alive == false) return;
        JumpEffect.Play();
        {
            // A board whose y scale is exactly 1 gets the splash 0.26 above it. Other boards get
            // it 1.56 above, and only when hit from above. Parenting keeps the splash on the
            // board.
            if (other.transform.localScale.y == 1)
            {
                SpriteRenderer sr = Instantiate(SRCollisionEffect, new Vector3(0, other.transform.position.y + 0.26f, -2.2f), Quaternion.identity);
                sr.transform.eulerAngles = new Vector3(90, 0, UnityEngine.Random.Range(0, 360));
                if (Combo >= 3)
                {
                    sr.color = new Color32(255, 71, 0, 255);
                }
                sr.transform.SetParent(other.transform);
                if (GameManager.CurrentBall != 0)
                {
                    sr.gameObject.SetActive(false);
                }
            }
            else if (transform.position.y > other.transform.position.y)
            {
                SpriteRenderer sr = Instantiate(SRCollisionEffect, new Vector3(0, other.transform.position.y + 1.56f, -2.2f), Quaternion.identity);
                sr.transform.eulerAngles = new Vector3(90, 0, UnityEngine.Random.Range(0, 360));
                if (Combo >= 3)
                {
                    sr.color = new Color32(255, 71, 0, 255);
                }
                sr.transform.SetParent(other.transform);
                if (GameManager.CurrentBall != 0)
                {
                    sr.gameObject.SetActive(false);
                }
            }

        }
        // Three or more boards passed without landing breaks the hit board's parent, whatever its
        // tag, and the bounce is 9 instead of 11.5.
        if (Combo >= 3)
        {
            other.transform.parent.GetComponent<Board>().Break();
            mRigidbody.velocity = Vector3.up * 9f;
            if (!AudioManager.IsPlayingClip(1))
            {
                AudioManager.PlaySound(1);
            }
        }
        else if (other.gameObject.CompareTag("Danger"))
        {
            GameCtrl.GameOverEvent();
            Bo_alive = false;
            mRigidbody.velocity = Vector3.zero;
            if (!AudioManager.IsPlayingClip(2))
            {
                AudioManager.PlaySound(2);
            }
        }
        else
        {
            DateSetting.SetPositionY(transform, other.transform.position.y + 0.5f);
            mRigidbody.velocity = Vector3.up * 11.5f;
            if (!AudioManager.IsPlayingClip(1))
            {
                AudioManager.PlaySound(1);
            }
        }
        // Every live collision resets the combo, so only consecutive fall-throughs count.
        Combo = 0;
        // Killing the previous shake first keeps the reset to scale 0.5 from being overwritten.
        SphereSkin.DOKill();
        SphereSkin.localScale = Vector3.one * 0.5f;
        SphereSkin.DOShakeScale(0.5f, Vector3.one * 0.2f);
    }
}
