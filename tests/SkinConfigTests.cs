using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class SkinConfigTests
{
    [Fact]
    public void ReadsShippedSkinsUnlockedOnlyWhenPrefIsOne()
    {
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetInt("skin2", 1);
        PlayerPrefs.SetInt("skin3", 2);
        SkinConfig.Instance.Infos.Clear();
        SkinConfig.Instance.LoadSkinInfo();
        Assert.Equal(Enumerable.Range(0, 16), SkinConfig.Instance.Infos.Select(i => i.Index));
        Assert.All(SkinConfig.Instance.Infos, i => Assert.Equal(60, i.Price));
        Assert.Equal(new[] { 2 }, SkinConfig.Instance.Infos.Where(i => !i.IsLocked).Select(i => i.Index));
    }
}
