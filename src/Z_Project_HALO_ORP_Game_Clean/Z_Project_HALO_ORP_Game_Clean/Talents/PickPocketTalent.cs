/*
 * Drops gold from confused enemies that basic attacks hit. ProcChance is fixed at 1, so the real
 * odds come from the 20% roll inside ProcTalent. ProcTalent reads the most recent enemy hit from
 * mostRecentBasicAttackProcced and stops unless that enemy has Confused. If the roll succeeds, it
 * runs the base proc and places a gold coin at the enemy's position through the LootManager
 * fetched at equip.
 */
using System.Collections.Generic;
using UnityEngine;

public class PickPocketTalent : OnBasicAttackHitTalent
{
    const float PROC_ON_CONFUSED_CHANCE = .2f;
    LootManager lootManager;
    public override TalentRarity Rarity => TalentRarity.Rare;

    public override string ReferenceName => "Pick Pocket";

    public override string Description => $"Whenever you hit a {StatusEffectsToDisplay()[0].Name} enemy there is a {PROC_ON_CONFUSED_CHANCE * 100f}% chance that they drop a Gold Coin";

    public override float ProcChance => 1;

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), StatusEffectsToDisplay()[0].Name, PROC_ON_CONFUSED_CHANCE * 100f);
    }

    protected override List<StatusEffect> GetStatusEffectsToDisplay()
    {
        List<StatusEffect> effects = new List<StatusEffect>();
        effects.Add(new ConfusedStatusEffect());
        return effects;
    }

    public override void Equip()
    {
        base.Equip();
        lootManager = Manager.Get<LootManager>();
    }

    public override void ProcTalent()
    {
        EnemyUnit enemyHit = mostRecentBasicAttackProcced.MostRecentEnemyHit;
        // An enemy without Confused never drops a coin.
        if (enemyHit.GetStatusEffect<ConfusedStatusEffect>() == null) return;
        // A roll of 0.15 passes and a roll of 0.3 fails; base.ProcTalent runs only when the coin
        // drops.
        if (Random.value > PROC_ON_CONFUSED_CHANCE) return;

        base.ProcTalent();
        lootManager.AddGoldCoinToLocation(enemyHit.transform.position);
    }

    public override void OnBasicAttackHit(Attack attack)
    {
        
    }
}
