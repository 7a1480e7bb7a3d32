/*
 * Hides its GameObject when a run completes, when the player dies, or on any frame with no run in
 * progress; nothing here turns it back on.
 */
using UnityEngine;

public class DisableOnRunEndObject : MonoBehaviour
{
    RunManager runManager;
    LevelManager levelManager;
    private void Awake()
    {
        runManager = Manager.Get<RunManager>();
        levelManager = Manager.Get<LevelManager>();
        runManager.OnRunComplete.AddListener(OnRunComplete);
        runManager.OnPlayerDied.AddListener(OnPlayerDied);
    }

    private void Update()
    {
        if (levelManager.RunInProgress)
            return;
        gameObject.SetActive(false);
    }

    void OnRunComplete()
    {
        gameObject.SetActive(false);
    }

    private void OnPlayerDied()
    {
        gameObject.SetActive(false);
    }

}
