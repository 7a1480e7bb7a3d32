using UnityEngine;

// What Unity's project settings hold for layers (Tags and Layers, and Physics 2D's collision matrix): the game's layers
// by number, and the pairs that never collide: a dead enemy touches nothing, an attack doesn't touch another attack.
public static class LayerSettings
{
    private const int LAYER_COUNT = 32;
    private static readonly string[] LAYER_NAMES = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Unit", "EnemyUnit", "DeadEnemies", "Attack", "StrikableAttack" };

    public static void Apply()
    {
        LayerMask.SetLayerNames(LAYER_NAMES);
        int dead_enemies = LayerMask.NameToLayer("DeadEnemies"), attack = LayerMask.NameToLayer("Attack");
        for (int layer = 0; layer < LAYER_COUNT; layer++) Physics2D.IgnoreLayerCollision(dead_enemies, layer);
        Physics2D.IgnoreLayerCollision(attack, attack);
    }
}
