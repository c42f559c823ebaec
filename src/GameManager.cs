using UnityEngine;

/// <summary>
/// Score of the current run, and what the player keeps between runs in PlayerPrefs.
/// </summary>
public static class GameManager
{
    public static int Score;//本局得分

    public static int Gold
    {
        get { return PlayerPrefs.GetInt("gold"); }
        set { PlayerPrefs.SetInt("gold", value); }
    }
    /// <summary>
    /// The equipped skin; 0 is the default ball.
    /// </summary>
    public static int CurrentBall
    {
        get { return PlayerPrefs.GetInt("currentball"); }
        set { PlayerPrefs.SetInt("currentball", value); }
    }
    public static bool IsGiftPackage(string key)
    {
        return PlayerPrefs.GetString("gift" + key) == "true";
    }
    public static void SetGiftPackage(string key, string value)
    {
        PlayerPrefs.SetString("gift" + key, value);
    }
}
