using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game scene as Unity would load it, built from the game's own classes, and the physics
/// engine's part: the contact of the ball with the piece under it.
/// </summary>
public class Scene
{
    public const int BoardCount = 10, GapPiece = 2, DangerPiece = 6;
    public GameCtrl Ctrl;
    public GameScene Game;
    public Sphere Ball;
    public ChooseScene Shop;
    public GiftPackage Gift;

    static GameObject Make(string name, Transform parent, bool active = true)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent);
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// Objects are built under an inactive root and filled in, then the root is activated, so Awake and
    /// OnEnable see their fields.
    /// </summary>
    public static Scene Build()
    {
        Scene s = new Scene();
        Transform root = Make("GameScene", null, false).transform;
        Camera cam = Make("UICamera", root).AddComponent<Camera>();

        s.Ctrl = Make("GameCtrl", root).AddComponent<GameCtrl>();
        s.Ctrl.Cylinder = Make("Cylinder", root).transform;
        s.Ctrl.Boards = new Board[BoardCount];
        for (int i = 0; i < BoardCount; i++)
        {
            // Each board is turned 15 degrees further, so gaps of neighbouring boards overlap by 30.
            Board board = s.Ctrl.Boards[i] = Make("Board" + i, s.Ctrl.Cylinder).AddComponent<Board>();
            board.transform.eulerAngles = new Vector3(0, i * 15, 0);
            for (int k = 0; k < 8; k++)
            {
                if (k == GapPiece) continue;
                GameObject piece = Make("Piece" + k, board.transform);
                piece.transform.eulerAngles = new Vector3(0, k * 45, 0);
                piece.tag = k == DangerPiece && i >= 2 ? "Danger" : "Untagged";
            }
        }

        GameObject ball = Make("Ball", root);
        ball.transform.position = new Vector3(0, 4, 0);
        ball.AddComponent<Rigidbody>();
        s.Ball = ball.AddComponent<Sphere>();
        s.Ball.SphereSkin = Make("SphereSkin", ball.transform).transform;
        s.Ball.ballTrail = s.Ball.SphereSkin.gameObject.AddComponent<TrailRenderer>();
        s.Ball.JumpEffect = Make("JumpEffect", ball.transform).AddComponent<ParticleSystem>();
        s.Ball.PowerEF = Make("PowerEF", ball.transform).AddComponent<ParticleSystem>();
        s.Ball.SRCollisionEffect = Make("Splash", root).AddComponent<SpriteRenderer>();
        s.Ball.mMaterial = new Material();

        AudioManager audio = Make("AudioManager", root).AddComponent<AudioManager>();
        audio.Sources = new AudioSource[3];
        for (int i = 0; i < 3; i++)
        {
            audio.Sources[i] = Make("Sound" + i, audio.transform).AddComponent<AudioSource>();
            audio.Sources[i].clip = new AudioClip { length = 0.3f };
        }

        s.Game = Make("GameScreen", root).AddComponent<GameScene>();
        Transform ui = s.Game.transform;
        s.Game.UICamera = cam;
        s.Game.RecordText = Make("RecordText", ui);
        s.Ctrl.ScoreText = Make("ScoreText", ui).AddComponent<Text>();
        s.Game.ScoreText = s.Ctrl.ScoreText.gameObject;
        s.Game.ratePanel = Make("RatePanel", ui, false);
        s.Game.BlackMask = Make("BlackMask", ui, false);
        s.Game.BlackMask.AddComponent<Button>();
        s.Game.ReviveTran = Make("Revive", s.Game.BlackMask.transform).transform;
        s.Game.RestartTran = Make("Restart", s.Game.BlackMask.transform).transform;
        s.Game.ReviveTran.localScale = s.Game.RestartTran.localScale = Vector3.zero;
        s.Game.noAdCG = Make("NoAd", ui, false).AddComponent<CanvasGroup>();

        s.Shop = Make("ChooseScene", root).AddComponent<ChooseScene>();
        s.Shop.SkinParent = Make("Content", s.Shop.transform).transform;
        SkinItem cell = s.Shop.SkinItemPrefab = Make("SkinItem", root).AddComponent<SkinItem>();
        cell.ballImage = Make("BallImage", cell.transform).AddComponent<Image>();
        cell.lockImage = Make("LockImage", cell.transform).AddComponent<Image>();
        cell.selectImage = Make("SelectImage", cell.transform, false).AddComponent<Image>();
        cell.priceGO = Make("Price", cell.transform);

        s.Gift = Make("GiftPackage", root, false).AddComponent<GiftPackage>();
        Transform gift = s.Gift.transform;
        s.Gift.promptText = Make("PromptText", gift).AddComponent<Text>();
        s.Gift.inputField = Make("InputField", gift).AddComponent<InputField>();
        s.Gift.infoPanel = Make("InfoPanel", gift, false);
        s.Gift.infoText = Make("InfoText", s.Gift.infoPanel.transform).AddComponent<Text>();

        root.gameObject.SetActive(true);
        s.Shop.gameObject.SetActive(false);
        return s;
    }

    /// <summary>
    /// N frames of 1/60 s, each followed by the contact check.
    /// </summary>
    public void Frames(int n)
    {
        for (int i = 0; i < n; i++)
        {
            Engine.Frame(1 / 60f);
            Contact();
        }
    }

    /// <summary>
    /// A ball moving down within 0.5 of the current board hits the piece under it, if any. The ball
    /// stays at angle 0; a board's piece k covers its own angle k*45 to k*45+45.
    /// </summary>
    void Contact()
    {
        Board board = GameCtrl.CurrentBoard;
        if (Ball.GetComponent<Rigidbody>().velocity.y >= 0 || Ball.transform.position.y - board.transform.position.y > 0.5f)
        {
            return;
        }
        float angle = (720 - Ctrl.Cylinder.eulerAngles.y - board.transform.eulerAngles.y) % 360;
        for (int i = 0; i < board.transform.childCount; i++)
        {
            Transform piece = board.transform.GetChild(i);
            if (piece.eulerAngles.y == (int)(angle / 45) * 45)
            {
                Ball.gameObject.SendMessage("OnCollisionEnter", new Collision(piece.gameObject));
            }
        }
    }
}
