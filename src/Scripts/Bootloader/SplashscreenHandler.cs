/*
 * When the splash object starts, a coroutine waits two seconds of scaled game time, then loads the
 * MainMenu scene in place of this one.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SplashscreenHandler : MonoBehaviour
{
    private const float SPLASH_DURATION = 2f;

    private void Start()
    {
        StartCoroutine(LoadMainMenuAfterSplash());
    }

    private IEnumerator LoadMainMenuAfterSplash()
    {
        yield return new WaitForSeconds(SPLASH_DURATION);
        SceneManager.LoadScene("MainMenu");
    }
}
