/*
 * Watches killing attacks and, for elite enemies, drops an extra gold coin at the unit's position
 * 25% of the time.
 */
using UnityEngine;

[TalentID("top_dollar")]
public class TopDollarTalent : Talent
{
    const float PROC_CHANCE = 0.25f;

    LootManager lootManager;

    public override string ReferenceName { get { return "Top Dollar"; } }

    public override string Description { get { return "Elite Enemies have " + (100.0f * PROC_CHANCE).ToString() + "% chance to drop an additional Gold Coin"; } }

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), 100.0f * PROC_CHANCE);
    }

    public override TalentRarity Rarity { get { return TalentRarity.Rare; } }

    public override void Equip()
    {
        // The loot manager is fetched once at equip and reused for every kill.
        lootManager = Manager.Get<LootManager>();

        combatManager.OnAttackKilled.AddListener(OnAttackKilled);
    }

    public void OnAttackKilled(Attack attack, Unit unit)
    {
        if (unit is EnemyUnit enemy_unit)
        {
            // Non-elite units and non-enemy units never qualify. Random.value below 0.25 passes
            // about one elite kill in four.
            if (enemy_unit.IsElite && Random.value < PROC_CHANCE)
            {
                ProcTalent();

                lootManager.AddGoldCoinToLocation(unit.transform.position);
            }
        }
    }
}
