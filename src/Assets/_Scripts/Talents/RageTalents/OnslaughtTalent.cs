/*
 * Each qualifying enemy kill shortens TimeBetweenAttacks by 2% of its current value, up to 8 times
 * per night. The summed cut and the count are reset when the night completes.
 * EnemyMeetsRequirements adds its own filters to the base check, and ProcTalent applies the cut.
 */
using UnityEngine;

public class OnslaughtTalent : OnEnemyKilledTalent
{
    const float DISTANCE_REQUIREMENT = 3.5f;
    const float ATTACK_SPEED_RATIO = 0.02f;
    const int MAX_APPLICATIONS = 8;

    float timeBetweenAttacksRemoved = 0;
    int applicationCount = 0;

    public override string ReferenceName => "Onslaught";

    public override string Description => "Killing an enemy at least " + DISTANCE_REQUIREMENT + " range from you grants " + (100 * ATTACK_SPEED_RATIO) + "% Attack Speed until the end of the Night (Up to a Maximum of " + (100 * ATTACK_SPEED_RATIO * MAX_APPLICATIONS) + "%)";
    public override TalentRarity Rarity => TalentRarity.Rare;
    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), DISTANCE_REQUIREMENT, 100 * ATTACK_SPEED_RATIO, 100 * ATTACK_SPEED_RATIO * MAX_APPLICATIONS);
    }

    public override void Equip()
    {
        base.Equip();
        levelManager.OnNightComplete.AddListener(OnNightComplete);
    }

    protected override bool EnemyMeetsRequirements(Unit enemy)
    {
        // Non-enemy units, a full cap and kills within 3.5 range are all rejected; the distance
        // must be strictly greater than 3.5.
        if (enemy is not EnemyUnit)
            return false;

        if (applicationCount >= MAX_APPLICATIONS)
            return false;

        var enemy_unit = enemy as EnemyUnit;
        return base.EnemyMeetsRequirements(enemy)
            && enemy_unit.DistanceFromPlayer > DISTANCE_REQUIREMENT;
    }

    public override void ProcTalent()
    {
        base.ProcTalent();

        // The cuts compound: 1.0 becomes 0.98, then 0.9604, so eight procs leave about 0.851, a
        // total cut of about 14.9%.
        var time_between_attack_increase = runManager.CharacterSheet.TimeBetweenAttacks * ATTACK_SPEED_RATIO;
        timeBetweenAttacksRemoved += time_between_attack_increase;
        runManager.CharacterSheet.TimeBetweenAttacks -= time_between_attack_increase;

        applicationCount++;
    }

    void OnNightComplete()
    {
        // Restores exactly the summed cuts, so the night's starting interval returns.
        runManager.CharacterSheet.TimeBetweenAttacks += timeBetweenAttacksRemoved;
        timeBetweenAttacksRemoved = 0;
        applicationCount = 0;
    }
}
