/*
 * Switches screens by keeping exactly one entry of ArrayScene active, and shows Title on Awake.
 */
using UnityEngine;

public class SceneManager : MonoBehaviour
{
    public static SceneManager instance;

    public enum SceneName { Title, Game, Finish }

    /// <summary>
    /// The screens in SceneName order.
    /// </summary>
    public SceneCtrl[] ArrayScene;

    private void Awake()
    {
        instance = this;
        ChangeTo(SceneName.Title);
    }

    public void ChangeTo(SceneName _name)
    {
        for (int i = 0; i < ArrayScene.Length; i++)
        {
            // Switching off sends OnDisable and switching on sends OnEnable; the Game screen's
            // OnEnable starts a round.
            ArrayScene[i].gameObject.SetActive(i == (int)_name);
        }
    }
}
