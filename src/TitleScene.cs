public class TitleScene : SceneCtrl
{
    /// <summary>
    /// The followers the user's character starts each round with.
    /// </summary>
    public static int StartNPCCount = 5;

    public void ChangeToGame()
    {
        SceneManager.instance.ChangeTo(SceneManager.SceneName.Game);
    }
}
