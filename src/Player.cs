/*
 * A character, either the non-opponent or a randomly wandering opponent, that grows and shrinks
 * with the followers it collects. Init resets it on enable. NPC.Draw and Devour change Score, and
 * the Score setter starts Grow or Smaller tweens that feed the Size setter, which rescales the
 * model and label and updates mass, arrow and camera zoom. OnTriggerEnter passes NPCs to Draw and
 * lets the larger of two touching characters kill the smaller. Killing a non-opponent raises
 * GameOverEvent, which stops every subscribed character.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class Player : MonoBehaviour
{
    public tk2dCamera FollowCamera;
    public Transform RoleTran;
    public Rigidbody PlayerRig;
    public bool isOpponent;
    public int PlayerID;
    public bool isAlive = true;
    public Material mMaterial;
    public TextMesh mName;
    public Transform Arrow;
    public SpriteRenderer RangeCircle;
    public int Rank;

    public List<NPC> ListNPC;
    private float _playerscore;

    public float PlayerScore
    {
        get { return _playerscore; }
        set
        {
            // PlayerScore is kept at 0 or above, so setting -3 stores 0.
            _playerscore = (value < 0) ? 0 : value;
        }
    }

    private Vector3 _dir = Vector3.zero;

    private float _score;
    public float Score
    {
        get { return _score; }
        set
        {
            // Before the game starts, positive values are ignored, but 0 and negative values go
            // through, which lets Init reset the count.
            if (!GameCtrl.isStart && value > 0)
            {
                return;
            }

            // The growth threshold is 20 * Size - 10: 10 at size 1, 20 at 1.5 and 30 at 2.
            // Reaching it starts Grow and sets the count back to 0.
            if (value >= Size * 10f + (Size - 1) * 10f)
            {
                Grow();
                _score = 0;
            }
            else if (value < 0 )
            {
                if(Size < 1.5f)
                {
                    _score = 0;
                }
                else
                {
                    // Dropping below 0 at size 1.5 or more shrinks by half a step and refills the
                    // count to one below the smaller size's threshold; at size 2 that is 20 * 1.5
                    // - 10 - 1 = 19.
                    Smaller();
                    float s = Size - 0.5f;
                    _score = s * 10f + (s - 1) * 10f - 1;
                }
                
            }
            else
            {
                _score = value;
            }
        }
    }

    private Vector2 SizeRange = new Vector2(1, 5);



    public float SizeStage {
        get {
            // Counts half-size steps from 1: Size 1 gives 1, 1.5 gives 2 and 5 gives 9.
            return (transform.localScale.x - 1) / 0.5f + 1;
        }
    }

    public float Size
    {
        get {
            return transform.localScale.x;
        }
        set
        {
            float s = Mathf.Min(SizeRange.y, value);

            RoleTran.localScale = Vector3.one * (4 + s);
            mName.transform.SetLocalPositionY(RoleTran.localScale.y / 5 * 0.9f);
            mName.transform.localScale = Vector3.one * RoleTran.localScale.y / 50;
            // The root is flattened to a fifth of its width in Y, and Size reads back its X, so
            // setting 2 gives a scale of (2, 0.4, 2).
            transform.localScale = new Vector3(s, s / 5, s);

            // SizeStage reads the scale just set, so size 2 gives stage 3 and a mass of 45.
            PlayerRig.mass = 15f * SizeStage;

            if (!isOpponent)
            {
                Arrow.SetLocalPositionZ(0.1f + Mathf.Lerp(0.03f, 0.023f, SizeStage / 8)*SizeStage);
                // Zoom falls linearly from 5 at size 1 to 3 at size 5, so size 3 gives 4.
                FollowCamera.ZoomFactor = Mathf.Lerp(5f, 3, (s - SizeRange.x) / (SizeRange.y - SizeRange.x));
            }
            
        }
    }

    private void Awake()
    {
        mMaterial = RoleTran.GetComponent<MeshRenderer>().materials[0];
    }

    private void OnEnable()
    {
        Init();
        // Every 0.2 s, ScenedRepeat may make one follower hop.
        InvokeRepeating("ScenedRepeat", 0, .2f);
        GameCtrl.GameOverEvent += GameOver;
    }
    private void OnDisable()
    {
        GameCtrl.GameOverEvent -= GameOver;
        if (isOpponent)
        {
            PlayerRig.transform.position = new Vector3(1, 0, 1) * PlayerID;
        }
    }

    void GameOver()
    {
        CancelInvoke();
        PlayerRig.isKinematic = true;
    }

    void ScenedRepeat()
    {
        // The chance per tick is the follower count out of 50: 10 followers hop on 20% of ticks,
        // and 50 or more hop on every tick.
        if(ListNPC.Count > 0 && Random.Range(0, 50) < ListNPC.Count)
        {
            ListNPC[Random.Range(0, ListNPC.Count)].Jump();
        }
    }
    private void Update()
    {
        if (isOpponent && GameCtrl.isStart)
        {
            // Opponents wander by nudging their heading 0.1 radian left or right each frame and
            // moving at speed 3 along it.
            OpponentAngle += 0.1f * ((Random.Range(0, 100) < 50) ? -1 : 1);
            _dir.x = Mathf.Cos(OpponentAngle);
            _dir.z = Mathf.Sin(OpponentAngle);
            PlayerRig.velocity = _dir * 3f;
            RoleTran.SetEulerAnglesY(Vector3.Angle(_dir, Vector3.forward) * (_dir.x < 0 ? -1 : 1));
        }

        for(int i = 0; i < ListNPC.Count; i++)
        {
            if (isOpponent)
            {
                // Opponents more than 7 units from ListPlayers[0] hide their followers. When they
                // come back in range, each follower is reactivated at the opponent's position
                // before CheckPos pulls it.
                if ((GameCtrl.ListPlayers[0].transform.position - transform.position).magnitude > 7)
                {
                    if (ListNPC[i].gameObject.activeSelf)
                    {
                        ListNPC[i].gameObject.SetActive(false);
                    }
                }else {
                    if (!ListNPC[i].gameObject.activeSelf)
                    {
                        ListNPC[i].transform.position = transform.position;
                        ListNPC[i].gameObject.SetActive(true);
                    }
                    ListNPC[i].CheckPos();
                }
            }
            else {
                ListNPC[i].CheckPos();
            }
        }
    }
    float OpponentAngle;
    private void Init()
    {
        PlayerRig.transform.position = new Vector3(1, 0, 1) * PlayerID;
        PlayerRig.transform.localScale = Vector3.one;
        isAlive = true;
        PlayerRig.isKinematic = false;

        // A ListColor value indexes ArrayRoleSkin directly but ArrayCircleColor at value - 1, so
        // colour number n picks skin n and circle colour n - 1.
        mMaterial.SetTexture("_MainTex", GameCtrl.instance.ArrayRoleSkin[GameCtrl.ListColor[PlayerID]]);
        RangeCircle.color = GameCtrl.instance.ArrayCircleColor[GameCtrl.ListColor[PlayerID] - 1];
        if (Arrow != null)
        {
            Arrow.GetComponent<SpriteRenderer>().color = GameCtrl.instance.ArrayCircleColor[GameCtrl.ListColor[PlayerID] - 1];
        }

        if (isOpponent)
        {
            // Opponents use PlayerID - 1 for their arrow and name, so their IDs are taken as 1 or
            // more.
            GameScene.instance.ArrayArrow[PlayerID - 1].GetComponent<UnityEngine.UI.Image>().color = GameCtrl.instance.ArrayCircleColor[GameCtrl.ListColor[PlayerID] - 1];
            mName.text = GameCtrl.ListName[PlayerID - 1];
        }
        else {
            mName.text = NameCreater.GetPlayerName();
        }
        

        mName.color = GameCtrl.instance.ArrayCircleColor[GameCtrl.ListColor[PlayerID] - 1];

        ListNPC.Clear();
        PlayerScore = 0;
        // Score 0 passes the not-started check, and Size 1 resets the scale, mass and zoom.
        Score = 0;
        Size = SizeRange.x;

        OpponentAngle = Random.Range(0, 360);

        // The non-opponent always gets StartNPCCount free NPCs next to it, while each opponent
        // gets them only with a 10% chance.
        if (!isOpponent || isOpponent && Random.Range(0, 100) < 10)
        {
            for (int i = 0; i < TitleScene.StartNPCCount; i++)
            {
                AddChild();
            }
        }
        
    }


    private void OnTriggerEnter(Collider other)
    {
        if (!isAlive)
        {
            return;
        }
        NPC _NPC = other.transform.GetComponent<NPC>();
        if (_NPC != null)
        {
            _NPC.Draw(this);
        }
        else
        {
            Player _player = other.transform.GetComponent<Player>();
            if (_player != null)
            {
                // Only a strictly smaller character dies, and equal sizes do nothing. KillCount
                // counts kills made by the non-opponent.
                if (_player.Size < Size)
                {
                    _player.BeKilled(this);
                    if (!isOpponent)
                    {
                        GameCtrl.KillCount++;
                    }
                }
                else if (_player.Size > Size)
                {
                    BeKilled(_player);
                }
            }
        }



    }

    void Grow()
    {
        if (!GameCtrl.isStart)
        {
            return;
        }
        float s = Size;
        // Tweens a local copy from Size to Size + 0.5 over 0.5 s and pushes every step through the
        // Size setter. OutBack overshoots, so the size briefly passes the target.
        DOTween.To(() => { return s; }, x => s = x, Size + .5f, .5f).
            OnUpdate(() => { Size = s; }).
            SetEase(Ease.OutBack);

    }
    void Smaller()
    {
        if (!GameCtrl.isStart)
        {
            return;
        }
        float s = Size;
        // With InBack, the size first rises slightly and then settles 0.5 smaller.
        DOTween.To(() => { return s; }, x => s = x, Size - .5f, .5f).
            OnUpdate(() => { Size = s; }).
            SetEase(Ease.InBack);
    }

    void BeKilled(Player _killer)
    {
        // Both characters' triggers may knock out the smaller one; it goes only once.
        if (!isAlive)
        {
            return;
        }
        isAlive = false;
        PlayerRig.isKinematic = true;
        PlayerScore = 0;
        CancelInvoke();
        PlayerRig.transform.DOScale(0, .5f).SetEase(Ease.InBack).OnComplete(()=> {
            PlayerRig.gameObject.SetActive(false);
        });
        // The non-opponent's death raises GameOverEvent, whose GameOver handlers cancel repeating
        // calls and make each subscribed character kinematic.
        if (!isOpponent) {
            GameCtrl.GameOverEvent();
        }
        AudioManager.PlaySound(Sounds.fail, false);
    }

    public void AddChild()
    {
        if (!isAlive)
        {
            return;
        }

        // New NPCs are spawned free under the first NPC parent and become followers only when a
        // trigger contact calls Draw. The non-opponent's NPCs are scattered up to 0.3 units on X
        // and Z.
        GameObject NPCObj = Instantiate(GameCtrl.instance.PrefNode, transform.position,Quaternion.identity, GameCtrl.instance.NPCParentTran[0]);
        if (!isOpponent)
        {
            NPCObj.transform.position = transform.position + new Vector3(Random.Range(-.3f, .3f), 0, Random.Range(-.3f, .3f));
        }
    }
}
