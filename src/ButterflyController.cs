/*
 * Spawns butterflies just past the screen edges on a fixed interval while a level run is in
 * progress, keeping at most maxButterflies alive. SpawnButterflyLoop waits one interval and then
 * loops without end. On each tick it prunes destroyed entries and creates at most one butterfly
 * through SpawnButterflyOffscreen. That method combines a world position from
 * GetRandomOffscreenPosition and a route from GetRandomizedPath, then calls Butterfly.Initialize.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ButterflyController : MonoBehaviour
{
    [Header("Butterfly Settings")]
    public GameObject butterflyPrefab;
    public int maxButterflies = 5;
    public float spawnCheckInterval = 1f;
    public float spawnBuffer = 2f;
    public float offscreenDistance = 10f;

    [Header("Movement Targets")]
    public List<Transform> targetPoints;

    /// <summary>
    /// Destroyed butterflies compare equal to null under Unity's equality operator, which is what
    /// the pruning in the loop relies on.
    /// </summary>
    private List<GameObject> activeButterflies = new List<GameObject>();
    private Camera mainCamera;

    protected RunManager runManager;
    protected LevelManager levelManager;

    private void Start()
    {
        runManager = Manager.Get<RunManager>();
        levelManager = Manager.Get<LevelManager>();
        mainCamera = Camera.main;
        StartCoroutine(SpawnButterflyLoop());
    }

    IEnumerator SpawnButterflyLoop()
    {
        // There is some issue with singletons on game startup, so a delay is added to avoid doing things in the Awake of this object.
        yield return new WaitForSeconds(spawnCheckInterval);
        // Checked once; if the object is inactive or disabled at this moment the loop never
        // starts.
        if (isActiveAndEnabled)
        {
            while (true)
            {
                // Remove destroyed butterflies from the list.
                activeButterflies.RemoveAll(b => b == null);

                // Outside a run the loop checks every frame instead of every interval, and does
                // not spawn.
                if (!levelManager.RunInProgress)
                {
                    yield return null;
                    continue;
                }


                // At most one spawn per interval, so reaching the default cap of 5 from zero takes
                // five ticks.
                if (activeButterflies.Count < maxButterflies)
                {
                    var butterfly = SpawnButterflyOffscreen();
                    activeButterflies.Add(butterfly);
                }

                yield return new WaitForSeconds(spawnCheckInterval);
            }
        }
    }

    GameObject SpawnButterflyOffscreen()
    {
        Vector2 offscreenPos = GetRandomOffscreenPosition();
        var butterfly = Instantiate(butterflyPrefab, offscreenPos, Quaternion.identity);
        
        List<Transform> shuffledPath = GetRandomizedPath();

        // Points from this controller out through the spawn point, so the butterfly leaves on the
        // side it came from.
        Vector2 exitDirection = (offscreenPos - (Vector2)transform.position).normalized;
        butterfly.GetComponent<Butterfly>().Initialize(shuffledPath, exitDirection, offscreenDistance);
        return butterfly;
    }

    Vector2 GetRandomOffscreenPosition()
    {
        // Pixel coordinates; spawnBuffer is applied in pixels before conversion to world space.
        Vector2 screenSize = new Vector2(Screen.width, Screen.height);
        Vector2 position = Vector2.zero;

        // The integer overload excludes 4, giving 0 left, 1 right, 2 top and 3 bottom edge.
        switch (Random.Range(0, 4))
        {
            case 0:
                position = new Vector2(-spawnBuffer, Random.Range(0, screenSize.y));
                break;
            case 1:
                position = new Vector2(screenSize.x + spawnBuffer, Random.Range(0, screenSize.y));
                break;
            case 2:
                position = new Vector2(Random.Range(0, screenSize.x), screenSize.y + spawnBuffer);
                break;
            case 3:
                position = new Vector2(Random.Range(0, screenSize.x), -spawnBuffer);
                break;
        }

        // The Vector2 converts with z 0, and the Vector3 result is narrowed to x and y on return.
        return mainCamera.ScreenToWorldPoint(position);
    }

    List<Transform> GetRandomizedPath()
    {
        List<Transform> shuffled = new List<Transform>(targetPoints);
        List<Transform> chosen = new List<Transform>();

        // The integer upper bound is exclusive, so with 10 points the route has 3, 4 or 5 stops
        // and with 5 points it has 3 or 4.
        int numberOfTargetsToPass = Random.Range(3, Mathf.Min(6, shuffled.Count));

        for (int i = 0; i < numberOfTargetsToPass; i++)
        {
            // Removing each pick from the copy keeps a point from appearing twice in one route.
            int index = Random.Range(0, shuffled.Count);
            chosen.Add(shuffled[index]);
            shuffled.RemoveAt(index);
        }

        return chosen;
    }
}
