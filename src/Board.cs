using System;
using UnityEngine;

/// <summary>
/// One board of the tower. Its pieces are its children; hazards are tagged "Danger".
/// </summary>
public class Board : MonoBehaviour
{
    /// <summary>
    /// The ball has fallen past: score, move to the bottom of the tower, the next board is current.
    /// </summary>
    public void Recovery()
    {
        GameCtrl ctrl = GameCtrl.instance;
        GameManager.Score++;
        DateSetting.SetPositionY(transform, transform.position.y - ctrl.Boards.Length * ctrl.Spacing);
        GameCtrl.CurrentBoard = ctrl.Boards[(Array.IndexOf(ctrl.Boards, this) + 1) % ctrl.Boards.Length];
    }
    /// <summary>
    /// Smashed on a combo: counts as passing it.
    /// </summary>
    public void Break()
    {
        Recovery();
    }
    /// <summary>
    /// Makes the Danger pieces normal so a revived ball can land.
    /// </summary>
    public void ChangeToNormal()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            if (transform.GetChild(i).CompareTag("Danger"))
            {
                transform.GetChild(i).gameObject.tag = "Untagged";
            }
        }
    }
}
