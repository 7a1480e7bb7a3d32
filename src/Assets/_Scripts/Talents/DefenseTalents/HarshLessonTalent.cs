/*
 * On a completed parry knockback, or on damage taken from an enemy, spawns experience gems at that
 * enemy's position worth its full experience value, then counts a proc.
 */
using UnityEngine;

public class HarshLessonTalent : Talent
{
    LootManager lootManager = null;

    public override TalentRarity Rarity => TalentRarity.Rare;
    public override string ReferenceName => "Harsh Lesson";
    public override string Description => "When you Parry or take damage from an enemy, you gain all of the Experience you would have recieved for killing them";

    protected float ExperienceIncreaseRatio => 1.0f;

    //Fucntion
    public override void Equip()
    {
        combatManager.OnParryKnockbackCompleted.AddListener(OnEnemyParriedOrDamageTaken);
        runManager.PlayerInstance.OnDamageTakenFromEnemyUnit.AddListener(OnEnemyParriedOrDamageTaken);

        // The loot manager is looked up here, so the handler relies on Equip having run first.
        lootManager = Manager.Get<LootManager>();
    }

    void OnEnemyParriedOrDamageTaken(EnemyUnit enemy_unit)
    {
        // With a ratio of 1.0, an enemy worth 12 experience drops gems worth 12.
        var experience_to_gain = (float)enemy_unit.ExperienceValue * ExperienceIncreaseRatio;
        lootManager.AddExperienceGemsToLocation(experience_to_gain, enemy_unit.transform.position);
        ProcTalent();
    }

    public override void Unequip() { }
}
