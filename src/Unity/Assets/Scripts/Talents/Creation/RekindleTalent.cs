/*
 * Epic ability-use talent that, when its proc is called, may fire every purchased
 * ThrowingWeaponTalent and then run its own base proc. It fires only if the 1 second cooldown has
 * passed and a 25% roll succeeds.
 */
using System.Collections.Generic;
using System.Linq;

public class RekindleTalent : OnAbilityUseTalent
{
    private const float PROC_CHANCE = 0.25f;
    private const float INTERNAL_COOLDOWN = 1f;
    private float lastProcTime = 0f;

    public override string ReferenceName => "Rekindle";
    public override string Description => "Whenever you use a Potion Ability you have a " + (PROC_CHANCE * 100f) +
        "% chance to Activate all Throwing Weapon Talents (Cooldown: " + INTERNAL_COOLDOWN + " Second)";
    public override TalentRarity Rarity => TalentRarity.Epic;
    protected override bool activateFromTalentUses => true;
    protected override string GetLocalizedDescription() => string.Format(base.GetLocalizedDescription(), PROC_CHANCE * 100f, INTERNAL_COOLDOWN);

    public override void ProcTalent()
    {
        // The cooldown is checked before the roll, and the time is stored only after a successful
        // roll, so failed rolls do not restart the cooldown.
        if (UnityEngine.Time.time - lastProcTime < INTERNAL_COOLDOWN) { return; }
        if (UnityEngine.Random.value > PROC_CHANCE) { return; }

        lastProcTime = UnityEngine.Time.time;

        // ToList makes a copy, so changes to the purchased list during these procs do not alter
        // the loop.
        List<Talent> purchased_throwing_weapons = runManager.CharacterSheet.PurchasedTalents.Where(t => t is ThrowingWeaponTalent).ToList();

        for (int i = 0; i < purchased_throwing_weapons.Count; i++)
        {
            purchased_throwing_weapons[i].ProcTalent();
        }

        // The base proc runs last, after all throwing weapon talents have fired.
        base.ProcTalent();
    }
}
