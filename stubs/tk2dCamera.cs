// Stand-in for 2D Toolkit's tk2dCamera, a renderer's camera: nothing is drawn, it only holds the zoom
// that the game sets.
using UnityEngine;

public class tk2dCamera : MonoBehaviour
{
    public float ZoomFactor = 1;
}
