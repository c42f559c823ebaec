using UnityEngine;

public enum AdsState
{
    All,
    None
}

/// <summary>
/// Ad settings, and whether the rate prompt is still due.
/// </summary>
public static class GameAddSet
{
    public static AdsState adsState = AdsState.All;

    /// <summary>
    /// True until the player has rated the game (GameScene.RateClick stores "isgame" = "false").
    /// </summary>
    public static bool IsGame()
    {
        return PlayerPrefs.GetString("isgame", "true") != "false";
    }
}
