using System;

/// <summary>
/// An enemy prefab in LevelManager's spawn pools and its weight against the others
/// </summary>
[Serializable]
public class EnemySpawn
{
    public EnemyUnit Enemy;
    public float ProbabilityWeight = 1f;
}
