using UnityEngine;

/// <summary>
/// The base of the Title, Game and Finish screens that SceneManager switches between.
/// </summary>
public class SceneCtrl : MonoBehaviour
{
}
