/*
 * Scales the object once at Start so a 720 by 1280 layout stretches along the screen's extra width
 * or height.
 */
using UnityEngine;

public class FitScreen : MonoBehaviour {

    public static int Width = 720;
    public static int Height = 1280;

    void Start()
    {
        float ratio = (float)Width / Height;
        Vector3 _scale = transform.localScale;
        if ((float)Screen.width / Screen.height > ratio)
        {
            // Screens wider than 0.5625 stretch on X: at 1440 by 1920 the factor is 1280/1920 *
            // 1440/720 ≈ 1.33.
            _scale.x *= (float)Height / Screen.height * Screen.width / Width;
        }
        else
        {
            _scale.y *= (float)Width / Screen.width * Screen.height / Height;
        }

        transform.localScale = _scale;
    }
}
