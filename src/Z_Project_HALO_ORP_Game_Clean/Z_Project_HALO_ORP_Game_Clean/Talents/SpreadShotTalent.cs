/*
 * Each final-shot proc adds one shot per basic attack and counts it; when the manual basic attack
 * completes, the counted shots are removed, so the extra bullet lasts one attack.
 */
using UnityEngine;

public class SpreadShotTalent : OnFinalShotTalent
{
    const int BULLETS_ON_RELOAD = 1;
    int bulletsAdded;
    public override TalentRarity Rarity => TalentRarity.Rare;

    public override string ReferenceName => "Spread Shot";

    public override string Description => $"Your final Basic Attack each clip fires an additional Bullet";

    public override void Equip()
    {
        base.Equip();
        runManager.PlayerInstance.OnManualBasicAttackComplete.AddListener(OnBasicAttackComplete);
    }

    public override void ProcTalent()
    {
        base.ProcTalent();
        bulletsAdded++;
        runManager.CharacterSheet.AddShotsPerBasicAttack(1);
    }

    private void OnBasicAttackComplete()
    {
        // After two procs in one attack, for example on a one-round clip with first strike, this
        // subtracts 2.
        runManager.CharacterSheet.AddShotsPerBasicAttack(-bulletsAdded);
        bulletsAdded = 0;
    }
}
