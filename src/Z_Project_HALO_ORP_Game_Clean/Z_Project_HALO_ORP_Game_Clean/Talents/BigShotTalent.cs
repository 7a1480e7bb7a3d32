/*
 * Fires talent procs on the last shot of a clip, and for a small chance on the first shot of a
 * full clip. OnFinalShotTalent listens for the start of each manual basic attack and calls
 * ProcTalent when one round remains. When the sheet has first strike and the clip is full, it also
 * calls ProcTalent, but only if a 20% roll succeeds. That roll is stored in static fields, so
 * every final-shot talent equipped in the same frame reuses a single result. BigShotTalent then
 * raises attack damage, bullet size and range on each proc and subtracts its running totals when
 * the manual attack completes, so the boost lasts one attack.
 */
using UnityEngine;

public abstract class OnFinalShotTalent : Talent
{
    public override void Equip()
    {
        runManager.PlayerInstance.OnManualBasicAttackBegun.AddListener(OnManualBasicAttackBegun);
    }

    /// <summary>
    /// Static, so the first final-shot talent to handle a frame makes the roll and the rest reuse
    /// it; OnFirstStrikeProcced is therefore invoked at most once per frame.
    /// </summary>
    static int mostRecentFirstStrikeFrame = -1;
    static bool firstStrikeProcced = false;
    void OnManualBasicAttackBegun()
    {
        // A full clip means this is the first shot since reloading.
        if (runManager.CharacterSheet.HasFirstStrike && runManager.PlayerInstance.AmmoRemaining == runManager.CharacterSheet.ShotsPerClip)
        {
            if (mostRecentFirstStrikeFrame != Time.frameCount) 
            {
                mostRecentFirstStrikeFrame = Time.frameCount;

                firstStrikeProcced = Random.value < 0.2f;
                if(firstStrikeProcced)
                {
                    runManager.OnFirstStrikeProcced.Invoke();
                }
            }
            if (firstStrikeProcced)
            {
                ProcTalent();
            }
        }

        // This check is separate from the first-strike branch, so with a one-round clip both can
        // pass and ProcTalent runs twice in one attack.
        if (runManager.PlayerInstance.AmmoRemaining == 1)
        {
            ProcTalent();
        }
    }

    public override void Unequip() 
    {
        
    }
}

public class BigShotTalent : OnFinalShotTalent
{
    const int ATTACK_DAMAGE_ON_RELOAD = 1;
    const float RANGE_INCREASE = .5f;
    const float bulletSizeOnReload = 0.035f;
    /// <summary>
    /// Running totals of the boosts applied during the current attack, so completion removes
    /// exactly what the procs added even after several procs.
    /// </summary>
    int attackDamageAdded;
    float bulletSizeAdded;
    float rangedAdded;

    public override TalentRarity Rarity => TalentRarity.Rare;

    public override string ReferenceName => "Big Shot";

    public override string Description => $"Your final Basic Attack each clip gains {ATTACK_DAMAGE_ON_RELOAD} Attack Damage and {RANGE_INCREASE} Range";

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), ATTACK_DAMAGE_ON_RELOAD, RANGE_INCREASE);
    }

    public override void Equip()
    {
        base.Equip();
        runManager.PlayerInstance.OnManualBasicAttackComplete.AddListener(OnBasicAttackComplete);
    }

    public override void ProcTalent()
    {
        base.ProcTalent();
        // Counts procs; each proc adds ATTACK_DAMAGE_ON_RELOAD, which is 1, so the count equals
        // the damage added.
        attackDamageAdded++;
        bulletSizeAdded += bulletSizeOnReload;
        rangedAdded += RANGE_INCREASE;
        runManager.CharacterSheet.AttackDamage += ATTACK_DAMAGE_ON_RELOAD;
        runManager.CharacterSheet.BulletSize += bulletSizeOnReload;
        runManager.CharacterSheet.BaseRange += RANGE_INCREASE;
    }

    private void OnBasicAttackComplete()
    {
        // After two procs in one attack this removes 2 damage, 0.07 bullet size and 1.0 range,
        // then zeroes the totals for the next attack.
        runManager.CharacterSheet.AttackDamage -= attackDamageAdded;
        runManager.CharacterSheet.BulletSize -= bulletSizeAdded;
        runManager.CharacterSheet.BaseRange -= rangedAdded;
        attackDamageAdded = 0;
        bulletSizeAdded = 0;
        rangedAdded = 0f;
    }
}
