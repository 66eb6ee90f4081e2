/*
 * Fills in the results screen each time it is enabled. It calls TJAds.ShowNormal, shows the rank,
 * score and kill count for ListPlayers[0], and plays a win or lose sound; ChangeToTitle switches
 * back to the title scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class FinishScene : SceneCtrl
{
    public Text Rank;
    public Text Score;
    public Text KillCount;

    private void OnEnable()
    {
        TJAds.Param param = new TJAds.Param();
        TJAds.ShowNormal(param);

        if (GameCtrl.ListPlayers[0].isAlive)
        {
            Rank.text = GameCtrl.ListPlayers[0].Rank.ToString();
            AudioManager.PlaySound(Sounds.win,false);
        }
        else {
            // When ListPlayers[0] is out, its rank is one past the number of players still alive,
            // so with three others alive it shows 4.
            int lCount = 0;
            foreach(Player _p in GameCtrl.ListPlayers)
            {
                if (_p.isAlive) {
                    lCount++;
                }
            }

            Rank.text = (lCount+1).ToString();
            AudioManager.PlaySound(Sounds.lose, false);
        }

        Score.text = GameCtrl.ListPlayers[0].PlayerScore.ToString();
        KillCount.text = GameCtrl.KillCount.ToString();
    }

    public void ChangeToTitle()
    {
        SceneManager.instance.ChangeTo(SceneManager.SceneName.Title);
    }
}
