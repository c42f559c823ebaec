/*
 * Base for full-screen UI panels that fade in through their CanvasGroup and ignore clicks until
 * the fade finishes.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

[RequireComponent(typeof(CanvasGroup))]
public class SceneCtrl : MonoBehaviour, ICanvasRaycastFilter
{
    [HideInInspector]
    public CanvasGroup cg;
    public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
    {
        // Raycasts pass only at alpha exactly 1, so buttons do not respond during the 0.2 second
        // fade in OpenScene.
        return CG.alpha == 1;
    }
    public CanvasGroup CG
    {
        get
        {
            if (cg == null)
            {
                cg = GetComponent<CanvasGroup>();
            }
            if (cg == null)
            {
                cg = gameObject.AddComponent<CanvasGroup>();
            }
            return cg;
        }
    }

    public virtual void OpenScene()
    {
        CG.DOKill();
        CG.alpha = 0;
        gameObject.SetActive(true);
        // SetUpdate(true) keeps the fade running while Time.timeScale is 0.
        CG.DOFade(1, 0.2f).SetUpdate(true).SetEase(Ease.Linear);
    }
    public virtual void CloseScene()
    {
        gameObject.SetActive(false);
    }



}
