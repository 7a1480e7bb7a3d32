/*
 * Whenever an ability kills an enemy, gives a 10% chance that the ability gains an extra charge.
 * Equip subscribes to OnAttackKilled.
 */
using UnityEngine;
using UnityEngine.Events;

public class TorrentTalent : Talent
{
    private const float PROC_CHANCE = 0.10f;

    public override string ReferenceName => "Torrent";
    public override string Description => $"Whenever an Ability kills an enemy there is a {PROC_CHANCE * 100f}% chance that the Ability gains an additional Charge";
    public override TalentRarity Rarity => TalentRarity.Epic;


    protected override string GetLocalizedDescription()
	{
        return string.Format(base.GetLocalizedDescription(), PROC_CHANCE * 100f);
    }

    public override void Equip()
	{
        combatManager.OnAttackKilled.AddListener(OnAttackKilled);
    }

    private void OnAttackKilled(Attack attack, Unit unit)
	{
        if (!attack.IsAbility) {
            return;
        }

        // Draws above 0.1 return, so about one kill in ten goes on.
        if (Random.value > PROC_CHANCE) {
            return;
        }

        Ability ability = attack.SourceAbility;

        if (ability == null) {
            return;
        }

        // Raises the ability's own charge addition first, then grants one charge right away.
        ability.AbilitySpecificChargesAddition++;

        ability.GainCharges(1);
        ProcTalent();
    }
}
