using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Runs the game scene: the tower, its boards and the score. GameScene and Sphere listen to the events.
/// </summary>
public class GameCtrl : MonoBehaviour
{
    public static GameCtrl instance;
    public static Action GameOverEvent, GameStartEvent, GameRestartEvent, GameReviveEvent;
    public static bool Bo_revive = true;//本局还可复活
    /// <summary>
    /// The board under the ball.
    /// </summary>
    public static Board CurrentBoard;

    public Transform Cylinder;
    public Board[] Boards;//从上到下
    public float Spacing = 3;//板间距
    public Text ScoreText;

    private void Awake()
    {
        instance = this;
    }
    private void Start()
    {
        GameInit();
    }
    private void Update()
    {
        ScoreText.text = GameManager.Score.ToString();
    }
    /// <summary>
    /// A new run: boards back at their starting heights, the top board current.
    /// </summary>
    public void GameInit()
    {
        GameManager.Score = 0;
        Bo_revive = true;
        for (int i = 0; i < Boards.Length; i++)
        {
            DateSetting.SetPositionY(Boards[i].transform, Cylinder.position.y - i * Spacing);
        }
        CurrentBoard = Boards[0];
        GameStartEvent();
    }
}
