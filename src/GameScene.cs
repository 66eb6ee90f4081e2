using UnityEngine;
using DG.Tweening;

public class GameScene : SceneCtrl
{
    public static GameScene instance;

    /// <summary>
    /// One screen arrow per rival, index PlayerID - 1.
    /// </summary>
    public Transform[] ArrayArrow;
    public CanvasGroup TeachCG;

    private void Awake()
    {
        instance = this;
    }

    private void OnEnable()
    {
        TeachCG.alpha = 1;
        GameCtrl.instance.GameStart();
    }

    private void Update()
    {
        // Each arrow shows while its rival lives and points from the user's character toward it.
        for (int i = 0; i < ArrayArrow.Length; i++)
        {
            Player _p = GameCtrl.ListPlayers[i + 1];
            ArrayArrow[i].gameObject.SetActive(_p.isAlive);
            Vector3 _dir = _p.transform.position - GameCtrl.ListPlayers[0].transform.position;
            ArrayArrow[i].SetLocalEulerAnglesZ(MyFunction.Angle180(new Vector3(_dir.x, _dir.z, 0)));
        }
    }

    public void FadeOutTeach()
    {
        DOTween.To(() => TeachCG.alpha, x => TeachCG.alpha = x, 0, .5f);
    }
}
