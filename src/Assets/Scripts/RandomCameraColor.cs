using UnityEngine;

public class RandomCameraColor : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Any hue, saturation 0.5–0.7, brightness 0.7–0.8, fully opaque: a muted, mid-bright
        // background.
        Camera.main.backgroundColor = Random.ColorHSV(0f, 1f, 0.5f, 0.7f, .7f, .80f, 1f, 1f);
    }
}
