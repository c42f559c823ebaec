/*
 * Reads commands from standard input, one per line, until input ends, after one frame has run and
 * a first status line has printed. A command either changes state directly or, failing the named
 * cases, calls a public parameterless method of that name by reflection on the gift, shop or game
 * component. Every command except an empty line, "frames" and "ChangeScene" is followed by 30
 * frames and a status line. The field s is shared by Main, Drag and Status.
 */
using System;
using System.Linq;
using BelviNia.TJIOS;
using UnityEngine;

/// <summary>
/// Unity's part for the game scene: builds it, plays frames, and turns typed commands into the
/// touches and presses the engine would deliver. Prints one status line after each command.
/// </summary>
public static class Program
{
    static Scene s;

    public static void Main()
    {
        s = Scene.Build();
        // One frame lets pending Start methods run, so the boards have their starting heights
        // before the first status line.
        s.Frames(1);
        Status();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Splits off only the first word, so the argument may hold spaces: "type ab cd" gives
            // "type" and "ab cd".
            string[] w = line.Trim().Split(' ', 2);
            string arg = w.Length > 1 ? w[1] : "";
            switch (w[0])
            {
                case "":
                    // A blank line runs no frames and prints nothing.
                    continue;
                case "frames":
                    s.Frames(int.Parse(arg));
                    Status();
                    continue;
                case "drag":
                    Drag(float.Parse(arg));
                    break;
                case "shop":
                    s.Shop.OpenScene();
                    break;
                case "buy":
                    // The shop's cells exist only after a "shop" command has opened it once.
                    s.Shop.skinList[int.Parse(arg)].GetComponent<SkinItem>().BuySkin();
                    break;
                case "gift":
                    s.Gift.gameObject.SetActive(true);
                    break;
                case "type":
                    s.Gift.inputField.text = arg;
                    break;
                case "ads":
                    // Any argument other than "none" selects All.
                    GameAddSet.adsState = arg == "none" ? AdsState.None : AdsState.All;
                    break;
                case "adready":
                    TJSDKBase.Instance.AdReady = arg == "yes";
                    break;
                default:
                    // A button: the public method its onClick calls.
                    MonoBehaviour target = new MonoBehaviour[] { s.Gift, s.Shop, s.Game }.FirstOrDefault(m => m.GetType().GetMethod(w[0]) != null);
                    if (target == null)
                    {
                        Console.WriteLine("unknown command: " + w[0]);
                        continue;
                    }
                    target.GetType().GetMethod(w[0]).Invoke(target, null);
                    // Returns at once, so no frames run and no status prints after a scene change.
                    if (w[0] == "ChangeScene") return;
                    break;
            }
            // At 1/60 s per frame this is half a second of game time.
            s.Frames(30);
            Status();
        }
    }

    /// <summary>
    /// Finger down at the screen's centre, moved DX pixels right over five frames, then up.
    /// </summary>
    static void Drag(float dx)
    {
        // The centre of the stub camera's 1080 by 1920 screen.
        Input.mousePosition = new Vector3(540, 960, 0);
        s.Game.PointDown();
        for (int i = 1; i <= 5; i++)
        {
            // Example: dx = 100 moves x through 560, 580, 600, 620 and 640, one step per frame.
            Input.mousePosition = new Vector3(540 + dx * i / 5, 960, 0);
            s.Frames(1);
        }
        s.Game.PointUp();
    }

    static void Status()
    {
        GameScene g = s.Game;
        string line = $"angle={s.Ctrl.Cylinder.eulerAngles.y:0.#} ball={s.Ball.transform.position.y:0.00} score={GameManager.Score} combo={Sphere.Combo}"
            + $" alive={Sphere.Bo_alive} gold={GameManager.Gold} skin={GameManager.CurrentBall} timeScale={Time.timeScale} mask={g.BlackMask.activeSelf}"
            + $" rate={g.ratePanel.activeSelf} noad={g.noAdCG.gameObject.activeSelf} revive={g.ReviveTran.localScale.x:0.##} restart={g.RestartTran.localScale.x:0.##}";
        if (s.Shop.gameObject.activeSelf)
        {
            // Each cell shows its index, then "L" if its lock image is active and "*" if it is
            // selected, e.g. " 0* 1L".
            line += " | cells:" + string.Concat(s.Shop.skinList.Select(c => c.GetComponent<SkinItem>()).Select((c, i) =>
                $" {i}{(c.lockImage.gameObject.activeSelf ? "L" : "")}{(c.selectImage.gameObject.activeSelf ? "*" : "")}"));
        }
        if (s.Gift.gameObject.activeSelf)
        {
            // Newlines in the info text become spaces so the status stays on one line; "-" means
            // the info panel is hidden.
            line += $" | prompt={s.Gift.promptText.text} info={(s.Gift.infoPanel.activeSelf ? s.Gift.infoText.text.Replace("\n", " ") : "-")}";
        }
        Console.WriteLine(line);
    }
}
