using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Skin shop screen. The cells are built the first time it opens, so skinList is empty until then.
/// </summary>
public class ChooseScene : SceneCtrl
{
    public static ChooseScene instance;
    public List<GameObject> skinList = new List<GameObject>();
    public SkinItem SkinItemPrefab;
    public Transform SkinParent;

    private void Awake()
    {
        instance = this;
    }
    public override void OpenScene()
    {
        base.OpenScene();
        if (skinList.Count > 0) return;
        foreach (SkinInfo si in SkinConfig.Instance.Infos)
        {
            SkinItem item = Instantiate(SkinItemPrefab, SkinParent);
            item.InitSkin(si);
            skinList.Add(item.gameObject);
        }
    }
}
