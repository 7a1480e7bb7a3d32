/*
 * On its first frame, loads the scene named Splashscreen, replacing the current scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class BootloaderHandler : MonoBehaviour
{
    private void Start()
    {
        SceneManager.LoadScene("Splashscreen");
    }
}
