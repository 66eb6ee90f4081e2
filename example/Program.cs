// The start: does the Unity host's part and no more. It builds the scene that the game's scripts
// expect, as Unity would load it, then reads typed touches, runs frames and prints what is shown.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Program
{
    const string Usage = "touches: start | drag DX DY SECONDS | wait SECONDS | title";
    /// <summary>
    /// Every object made by Make, in creation order; the last step of BuildScene switches on all
    /// but the hidden ones, in that same order.
    /// </summary>
    static readonly List<GameObject> loaded = new List<GameObject>();

    static GameObject Make(string name, Transform parent = null)
    {
        GameObject obj = new GameObject(name);
        // Objects start off so that the components added next get no Awake or OnEnable yet.
        // GameCtrl.Awake copies ArrayPlayer and SceneManager.Awake uses ArrayScene, so their
        // fields must be set first.
        obj.SetActive(false);
        obj.transform.SetParent(parent);
        loaded.Add(obj);
        return obj;
    }

    /// <summary>Builds the scene, 7 characters, a phone screen of 1080x1920 and 30 frames a second.</summary>
    public static void BuildScene()
    {
        Screen.width = 1080;
        Screen.height = 1920;
        Time.deltaTime = 1 / 30f;
        Color[] colors =
        {
            new Color(1, 0, 0, 1), new Color(0, 0, 1, 1), new Color(0, 1, 0, 1), new Color(1, 1, 0, 1),
            new Color(1, 0, 1, 1), new Color(1, .5f, 0, 1), new Color(0, 1, 1, 1),
        };

        GameObject camera = Make("Main Camera");
        Camera targetCamera = camera.AddComponent<Camera>();
        tk2dCamera followCamera = camera.AddComponent<tk2dCamera>();

        GameObject title = Make("Title"), game = Make("Game"), finish = Make("Finish");
        // These stay off after the build. The characters wait for GameCtrl.GameStart, where
        // SetActive(false) changes nothing and SetActive(true) runs their Awake and OnEnable.
        List<GameObject> hidden = new List<GameObject> { game, finish };
        title.AddComponent<TitleScene>();
        GameScene gameScene = game.AddComponent<GameScene>();
        // One arrow per rival: GameScene.Update pairs arrow i with ListPlayers[i + 1], so this
        // count must stay players.Length - 1. Children are not in hidden, so they are switched on
        // themselves.
        gameScene.ArrayArrow = Enumerable.Range(1, 6).Select(i => Make("Arrow " + i, game.transform).AddComponent<Image>().transform).ToArray();
        gameScene.TeachCG = Make("Teach", game.transform).AddComponent<CanvasGroup>();
        FinishScene finishScene = finish.AddComponent<FinishScene>();
        finishScene.Rank = Make("Rank", finish.transform).AddComponent<Text>();
        finishScene.Score = Make("Score", finish.transform).AddComponent<Text>();
        finishScene.KillCount = Make("KillCount", finish.transform).AddComponent<Text>();

        Player[] players = new Player[7];
        for (int i = 0; i < players.Length; i++)
        {
            GameObject obj = Make(i == 0 ? "You" : "Rival " + i);
            hidden.Add(obj);
            Player player = obj.AddComponent<Player>();
            player.PlayerID = i;
            // PlayerID is also the index into GameCtrl.ListPlayers, so ID 0 must be the user, the
            // only one given the arrow and follow camera.
            player.isOpponent = i > 0;
            player.PlayerRig = obj.AddComponent<Rigidbody>();
            obj.AddComponent<MeshCollider>();
            GameObject role = Make("Role", obj.transform);
            role.AddComponent<MeshRenderer>().material = new Material();
            player.RoleTran = role.transform;
            player.mName = Make("Name", obj.transform).AddComponent<TextMesh>();
            player.RangeCircle = Make("Range", obj.transform).AddComponent<SpriteRenderer>();
            player.ListNPC = new List<NPC>();
            if (i == 0)
            {
                player.Arrow = Make("Arrow", obj.transform).AddComponent<SpriteRenderer>().transform;
                player.FollowCamera = followCamera;
            }
            players[i] = player;
        }

        // The touch handler sits on the Game screen object, where Drag finds it through
        // ArrayScene[1].
        PlayerCtrl touch = game.AddComponent<PlayerCtrl>();
        touch.TargetCamera = targetCamera;
        touch.Target = players[0].PlayerRig;
        touch.Role = players[0].RoleTran;

        GameObject node = Make("Node");
        hidden.Add(node);
        node.AddComponent<NPC>();
        node.AddComponent<MeshRenderer>();
        // The frame loop treats a collider as a circle of diameter localScale.x, so the node
        // reaches 0.25 from its centre.
        node.transform.localScale = Vector3.one * .5f;

        GameCtrl gameCtrl = Make("GameCtrl").AddComponent<GameCtrl>();
        gameCtrl.ArrayPlayer = players;
        gameCtrl.PrefNode = node;
        gameCtrl.NpcMaterial = new Material { color = new Color(.5f, .5f, .5f, 1) };
        node.GetComponent<MeshRenderer>().material = gameCtrl.NpcMaterial;
        gameCtrl.NPCParentTran = Enumerable.Range(0, 8).Select(i => Make("NPCs " + i).transform).ToArray();
        gameCtrl.ArrayRoleSkin = Enumerable.Range(0, 8).Select(i => (Texture)new Texture2D { name = "Skin " + i }).ToArray();
        gameCtrl.ArrayCircleColor = colors;
        // 60 seconds at 1/30 s a frame is about 1800 frames before GameOverEvent.
        gameCtrl.GameTime = 60;

        GameObject audio = Make("Audio");
        AudioManager audioManager = audio.AddComponent<AudioManager>();
        audioManager.mAudioSource = audio.AddComponent<AudioSource>();
        // Clips are named after the Sounds values in enum order, so ArrayClip[(int)sound] in
        // AudioManager.PlaySound finds the clip of that name.
        audioManager.ArrayClip = Enum.GetNames(typeof(Sounds)).Select(s => new AudioClip { name = s }).ToArray();

        GameObject background = Make("Background");
        background.transform.localScale = new Vector3(7.2f, 12.8f, 1);
        background.AddComponent<FitScreen>();

        SceneManager sceneManager = Make("SceneManager").AddComponent<SceneManager>();
        // Must follow SceneName order (Title, Game, Finish), because ChangeTo uses the enum value
        // as the index and Drag takes index 1.
        sceneManager.ArrayScene = new SceneCtrl[] { title.GetComponent<TitleScene>(), gameScene, finishScene };

        // Each Awake runs in creation order, so GameCtrl fills ListPlayers before SceneManager
        // shows the Title screen.
        foreach (GameObject obj in loaded.Except(hidden).ToList())
        {
            obj.SetActive(true);
        }
    }

    public static void Wait(float seconds)
    {
        // Counts simulated time in deltaTime steps: Wait(1) runs about 30 frames, and zero or a
        // negative time runs none.
        for (float t = 0; t < seconds; t += Time.deltaTime)
        {
            Engine.Frame();
        }
    }

    /// <summary>Presses the screen's centre, moves dx, dy pixels, holds for seconds and lifts; only
    /// the Game screen takes touches.</summary>
    public static void Drag(float dx, float dy, float seconds)
    {
        PlayerCtrl touch = SceneManager.instance.ArrayScene[1].GetComponent<PlayerCtrl>();
        // Read once before the press. If the round ends during the hold, OnPointerUp still goes to
        // the now hidden handler. If the screen was hidden from the start, no event is sent, but
        // the frames still run.
        bool shown = touch.gameObject.activeSelf;
        Vector3 centre = new Vector3(Screen.width / 2, Screen.height / 2, 0);
        Input.mousePosition = centre;
        if (shown) touch.OnPointerDown(new PointerEventData());
        // Moved before the wait, so every frame of the hold sees the offset: drag 100 0 1 holds at
        // (640, 960).
        Input.mousePosition = centre + new Vector3(dx, dy, 0);
        Wait(seconds);
        if (shown) touch.OnPointerUp(new PointerEventData());
    }

    /// <summary>Presses a screen's button when that screen is shown.</summary>
    public static void Press<T>(Action<T> button) where T : SceneCtrl
    {
        // First throws if ArrayScene has no screen of type T; BuildScene adds one of each.
        T screen = SceneManager.instance.ArrayScene.OfType<T>().First();
        if (screen.gameObject.activeSelf) button(screen);
        else Console.WriteLine("that button is not on the screen");
    }

    public static void Main()
    {
        BuildScene();
        Console.WriteLine(Usage);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // A word that is not a number becomes NaN, and any NaN empties the words, so the line
            // ends in the usage text.
            float[] n = w.Skip(1).Select(s => float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : float.NaN).ToArray();
            if (n.Any(float.IsNaN)) w = new string[0];
            // The first word plus the count of numbers: "drag 10 0 1" gives "drag 3", and "wait 1
            // 2" gives "wait 2", which matches nothing.
            string command = w.Length == 0 ? "" : w[0] + " " + n.Length;
            if (command == "start 0")
            {
                Press<TitleScene>(s => s.ChangeToGame());
                // One frame after the press, so Print shows the round after its first Start and
                // Update.
                Engine.Frame();
            }
            else if (command == "drag 3") Drag(n[0], n[1], n[2]);
            else if (command == "wait 1") Wait(n[0]);
            else if (command == "title 0") Press<FinishScene>(s => s.ChangeToTitle());
            else
            {
                Console.WriteLine(Usage);
                continue;
            }
            Print();
        }
    }

    static void Print()
    {
        // ChangeTo leaves exactly one screen on, so First finds it.
        SceneCtrl shown = SceneManager.instance.ArrayScene.First(s => s.gameObject.activeSelf);
        Player you = GameCtrl.ListPlayers[0];
        Vector3 p = you.transform.position;
        Console.WriteLine(FormattableString.Invariant(
            $"[{shown.gameObject.name}] you: {(you.isAlive ? "alive" : "knocked out")} at ({p.x:0.0}, {p.z:0.0}), Size {you.Size:0.##}, Score {you.Score}, PlayerScore {you.PlayerScore}, followers {you.ListNPC.Count}, Rank {you.Rank}, knockouts {GameCtrl.KillCount}"));
        if (shown is FinishScene finish)
        {
            Console.WriteLine($"results: Rank {finish.Rank.text}, Score {finish.Score.text}, knockouts {finish.KillCount.text}");
        }
    }
}
