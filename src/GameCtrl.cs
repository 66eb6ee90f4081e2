using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GameCtrl : MonoBehaviour
{
    public static GameCtrl instance;
    public static bool isStart;
    public static int KillCount;

    /// <summary>
    /// Index is PlayerID; 0 is the user's character.
    /// </summary>
    public static List<Player> ListPlayers = new List<Player>();
    /// <summary>
    /// Colour number 1..N of each PlayerID, shuffled each round.
    /// </summary>
    public static List<int> ListColor = new List<int>();
    /// <summary>
    /// The rivals' names, index PlayerID - 1.
    /// </summary>
    public static List<string> ListName = new List<string>();

    public static System.Action GameClearEvent;
    public static System.Action GameOverEvent;

    public Player[] ArrayPlayer;
    public GameObject PrefNode;
    public Material NpcMaterial;
    public Transform[] NPCParentTran;
    public Texture[] ArrayRoleSkin;
    public Color[] ArrayCircleColor;
    public float GameTime = 60;

    private float _time;

    private void Awake()
    {
        instance = this;
        ListPlayers = new List<Player>(ArrayPlayer);
        GameOverEvent += GameOver;
    }

    public void GameStart()
    {
        if (GameClearEvent != null)
        {
            GameClearEvent();
        }
        KillCount = 0;

        ListColor.Clear();
        ListName.Clear();
        // Each colour number goes in at a random place, which shuffles them.
        for (int i = 0; i < ListPlayers.Count; i++)
        {
            ListColor.Insert(Random.Range(0, i + 1), i + 1);
            if (i > 0)
            {
                ListName.Add(NameCreater.GetPlayerName());
            }
        }

        // Switching each character off and on resets it (Player.OnEnable calls Init).
        foreach (Player _p in ListPlayers)
        {
            _p.gameObject.SetActive(false);
            _p.gameObject.SetActive(true);
        }

        _time = GameTime;
        isStart = true;
    }

    private void Update()
    {
        if (!isStart)
        {
            return;
        }

        List<Player> _alive = ListPlayers.Where(p => p.isAlive).OrderByDescending(p => p.PlayerScore).ToList();
        for (int i = 0; i < _alive.Count; i++)
        {
            _alive[i].Rank = i + 1;
        }

        _time -= Time.deltaTime;
        if (_time <= 0)
        {
            GameOverEvent();
        }
    }

    void GameOver()
    {
        isStart = false;
        StartCoroutine(MyFunction.DelayDo(() =>
        {
            SceneManager.instance.ChangeTo(SceneManager.SceneName.Finish);
        }, 1f));
    }
}
