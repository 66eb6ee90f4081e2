/*
 * Followers that characters collect. A free NPC sits under the first NPC parent. When a player
 * touches it, it goes to that player, takes the player's material and moves under that player's
 * parent. The owner's Update calls CheckPos to pull the follower along, and Draw decides whether a
 * touching player may take it from its current owner. Each NPC destroys itself when GameCtrl
 * raises GameClearEvent.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

[RequireComponent(typeof(MeshCollider))]
[RequireComponent(typeof(Rigidbody))]
public class NPC : MonoBehaviour
{
    private Rigidbody mRigidbody;

    public Player Master;

    private Vector3 _dir;
    private float _dis;

    private void Awake()
    {
        mRigidbody = GetComponent<Rigidbody>();
        transform.SetEulerAnglesY(Random.Range(0, 360));
        mRigidbody.mass = 150f;
    }

    private void OnEnable()
    {
        GameCtrl.GameClearEvent += GameInit;
    }
    private void OnDisable()
    {
        GameCtrl.GameClearEvent -= GameInit;
    }
    private void GameInit()
    {
        Destroy(gameObject);
    }

    public void CheckPos()
    {
        if (Master != null)
        {
            _dir = Master.transform.position - transform.position;
            _dis = _dir.magnitude;
            // Beyond 5 units the follower is released. Beyond half the owner's size it gets a
            // velocity of its offset times 3, so one 4 units away moves at 12 and slows as it
            // closes in. Nearer than that, it only turns to the owner's heading.
            if (_dis > 5)
            {
                RemoveMaster();
            }
            else if (_dis > Master.Size / 2)
            {
                mRigidbody.velocity = _dir * 3f;
                transform.SetEulerAnglesY(Master.RoleTran.eulerAngles.y);
            }
            else {
                transform.SetEulerAnglesY(Master.RoleTran.eulerAngles.y);
            }
        }


    }
    public void RemoveMaster()
    {
        if (Master != null)
        {
            Master.ListNPC.Remove(this);
        }
        Master = null;
        mRigidbody.velocity = Vector3.zero;
        GetComponent<MeshRenderer>().material = GameCtrl.instance.NpcMaterial;
        transform.SetParent(GameCtrl.instance.NPCParentTran[0]);
        mRigidbody.mass = 150f;
    }
    public void Draw(Player _p)
    {
        if (Master == null || !Master.isAlive)
        {
            Devour(_p);
        }
        else
        {
            if (Master != _p)
            {
                // A bigger player, or one of equal size with a higher Score, steals the follower,
                // and the old owner loses one Score and one PlayerScore.
                if(_p.Size > Master.Size || (_p.Size == Master.Size && _p.Score > Master.Score))
                {
                    Master.Score--;
                    Master.PlayerScore--;
                    Devour(_p);
                }
            }
        }
    }
    public void Devour(Player _p)
    {
        // Owned followers weigh 1, against 150 when free, so they push other bodies far less.
        mRigidbody.mass = 1;
        if (Master != null)
        {
            Jump();
            Master.ListNPC.Remove(this);
        }
        else {
            // When ListPlayers[0] takes a free NPC, it gives 7 - Rank extra NPCs to random players
            // whose arrow is active; at rank 2 that is 5 attempts. r starts at 1, so
            // ListPlayers[0] never gets one.
            int lCount = 7 - GameCtrl.ListPlayers[0].Rank;
            if (_p == GameCtrl.ListPlayers[0])
            {
                for (int i = 0; i < lCount; i++)
                {
                    int r = Random.Range(1, GameCtrl.ListPlayers.Count);
                    if (GameScene.instance.ArrayArrow[r - 1].gameObject.activeSelf)
                    {
                        GameCtrl.ListPlayers[r].AddChild();
                    }
                }
            }
        }

        Master = _p;
        _p.ListNPC.Add(this);

        // Score++ can reach the new owner's growth threshold and start Player.Grow.
        _p.Score++;
        _p.PlayerScore++;
        GetComponent<MeshRenderer>().material = _p.mMaterial;
        transform.SetParent(GameCtrl.instance.NPCParentTran[_p.PlayerID + 1]);

        if (!_p.isOpponent)
        {
            AudioManager.PlaySound(Sounds.Devoured, false);
        }

    }

    public void Jump()
    {
        transform.DOMoveY(.5f, .2f).OnComplete(() =>
        {
            transform.DOMoveY(0, .2f);
        });
    }
}
