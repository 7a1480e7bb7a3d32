/*
 * Spawns prefabs at a start point at random intervals and moves each through pathTransforms in
 * order at constant speed, destroying it after the last point. movingObjects and
 * currentPointIndices are parallel lists: entry i of the second holds the next waypoint for object
 * i, so both are added to and removed from together. Some spawns swap the chosen prefab for a
 * random robot piece.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObjectPathMovement : MonoBehaviour
{
    public GameObject[] objectPrefabs;
    public Transform[] pathTransforms;
    public float speed = 5f;
    public Vector3 pathOffset;
    public Vector3 startPositionOffset;

    public float spawnIntervalMin = 1f;
    public float spawnIntervalMax = 3f;

    private float nextSpawnTime;
    private Vector3 startPosition;

    private List<GameObject> movingObjects = new List<GameObject>();
    private List<int> currentPointIndices = new List<int>();

    public List<RobotPiece> RobotPrefabs = new List<RobotPiece>();
    [Header("Robot")]
    public ConstructedRobot Robot;
    public float RobotPieceChance = 0.1f;

    RunManager runManager;

    void Start()
    {
        if (objectPrefabs.Length == 0 || pathTransforms.Length == 0)
        {
            return;
        }

        startPosition = transform.position + startPositionOffset;
        // With the defaults the first spawn comes 1 to 3 seconds after Start.
        nextSpawnTime = Time.time + Random.Range(spawnIntervalMin, spawnIntervalMax);
    }

    void Update()
    {
        if (Time.time >= nextSpawnTime)
        {
            SpawnObject();
            nextSpawnTime = Time.time + Random.Range(spawnIntervalMin, spawnIntervalMax);
        }

        // Walking backwards lets RemoveAt run inside the loop without skipping the next entry.
        for (int i = movingObjects.Count - 1; i >= 0; i--)
        {
            // Objects destroyed elsewhere stay in both lists and are passed over each frame.
            if (movingObjects[i] == null)
                continue;

            if (pathTransforms.Length != 0)
            {
                // pathOffset shifts every waypoint by the same amount.
                Vector3 targetPos = pathTransforms[currentPointIndices[i]].position + pathOffset;
                float step = speed * Time.deltaTime;

                // Once the waypoint is within one step the object snaps onto it and advances, so
                // it never overshoots.
                if (Vector3.Distance(movingObjects[i].transform.position, targetPos) > step)
                {
                    movingObjects[i].transform.position = Vector3.MoveTowards(
                        movingObjects[i].transform.position,
                        targetPos,
                        step
                    );
                }
                else
                {
                    movingObjects[i].transform.position = targetPos;
                    currentPointIndices[i]++;
                    if (currentPointIndices[i] >= pathTransforms.Length)
                    {
                        Destroy(movingObjects[i]);
                        movingObjects.RemoveAt(i);
                        currentPointIndices.RemoveAt(i);
                    }
                }
            }
        }
    }

    void SpawnObject()
    {
        GameObject prefab = objectPrefabs[Random.Range(0, objectPrefabs.Length)];
        // With the default 0.1, about one spawn in ten becomes a robot piece.
        if (Random.value < RobotPieceChance)
            prefab = RobotPrefabs[Random.Range(0, RobotPrefabs.Count)].gameObject;
        GameObject newObj = Instantiate(prefab, startPosition, Quaternion.identity);
        // Parenting keeps the world position, so the object stays at startPosition.
        newObj.transform.SetParent(transform);
        movingObjects.Add(newObj);
        currentPointIndices.Add(0);
    }
}
