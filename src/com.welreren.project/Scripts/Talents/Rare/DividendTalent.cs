/*
 * On each kill by an attack whose MostRecentCrit is set, rolls a 10% chance to proc and drop an
 * extra gold coin at the dead unit's position.
 */
using UnityEngine;
using UnityEngine.Events;

public class DividendTalent : Talent
{
    private const float PROC_CHANCE = 0.1f;
    private LootManager lootManager;
	public override string ReferenceName => "Dividend";
    public override string Description => "Critical Strike kills have a " + PROC_CHANCE * 100f + "% chance to grant an additional Gold Coin";
	public override TalentRarity Rarity => TalentRarity.Rare;

	protected override string GetLocalizedDescription()
	{
        return string.Format(base.GetLocalizedDescription(), PROC_CHANCE * 100f);
	}


	public override void Equip()
	{
        lootManager = Manager.Get<LootManager>();
		combatManager.OnAttackKilled.AddListener(OnAttackKilled);
	}
	public void OnAttackKilled(Attack attack, Unit unit)
	{
        // Only a Random.value below 0.1 passes, so about one crit kill in ten drops a coin.
        if(attack.MostRecentCrit && Random.value < PROC_CHANCE)
        {
            ProcTalent();
            lootManager.AddGoldCoinToLocation(unit.transform.position);
        }
	}
}
