/*
 * Restores 5 MP when 10 enemies die within 2 seconds of an ability cast. Each cast opens a window,
 * recorded as its cast time and a kill count. Every kill walks all open windows, drops expired
 * ones, counts the kill in each live one and fires ProcTalent for any that reach 10. Unequip
 * removes both listeners added in Equip.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpellThirstTalent : Talent
{
    private const int KILL_REQUIREMENT = 10;
    private const int MP_TO_RESTORE = 5;
    private const float TIME_TO_KILL = 2f;
    public override TalentRarity Rarity => TalentRarity.Rare;
    public override string ReferenceName => "Spell Thirst";
    public override string Description => $"After casting an ability, killing {KILL_REQUIREMENT} or more enemies within {TIME_TO_KILL} second restores {MP_TO_RESTORE} Magic Points";

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), KILL_REQUIREMENT, TIME_TO_KILL, MP_TO_RESTORE);
    }

    /// <summary>
    /// timeKilled holds the cast time recorded in OnAbilityUsed.
    /// </summary>
    private List<(float timeKilled, int kills)> castTimeKillCounts = new();

    public override void Equip()
    {
        runManager.OnAbilityUsed.AddListener(OnAbilityUsed);
        levelManager.OnEnemyKilled.AddListener(OnEnemyKilled);
    }

    public override void Unequip()
    {
        runManager.OnAbilityUsed.RemoveListener(OnAbilityUsed);
        levelManager.OnEnemyKilled.RemoveListener(OnEnemyKilled);
    }

    private void OnAbilityUsed(Ability ability)
    {
        castTimeKillCounts.Add((Time.time, 0));
    }

    private void OnEnemyKilled(Unit enemy)
    {
        // Walking backward keeps RemoveAt from skipping entries. For a cast at t = 10, a kill at t
        // = 11.9 counts toward it, while a kill at t = 12 removes it.
        for (int i = castTimeKillCounts.Count - 1; i >= 0; i--)
        {
            if (Time.time - castTimeKillCounts[i].timeKilled >= TIME_TO_KILL)
            {
                castTimeKillCounts.RemoveAt(i);
                continue;
            }
            // Tuples are value types, so the entry is rewritten with kills + 1 instead of being
            // modified in place.
            castTimeKillCounts[i] = (castTimeKillCounts[i].timeKilled, castTimeKillCounts[i].kills + 1);
            if (castTimeKillCounts[i].kills >= KILL_REQUIREMENT)
            {
                ProcTalent();
                castTimeKillCounts.RemoveAt(i);
            }
        }
    }

    public override void ProcTalent()
    {
        base.ProcTalent();
        runManager.PlayerInstance.GainResource(MP_TO_RESTORE);
    }
}
