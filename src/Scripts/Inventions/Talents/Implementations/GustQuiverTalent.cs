/*
 * Variant of Spark Quiver with its own 5% base chance, plus the shared quiver bonus, whose delayed
 * bonus attack is turned into an Orbital Arrows shot. It does this by listening on the player's
 * OnBasicAttack only while the base firing call runs.
 */
using System.Collections.Generic;
using UnityEngine;

public class GustQuiverTalent : SparkQuiverTalent
{
    private const float BONUS_ATTACK_CHANCE = 0.05f;

    public override TalentRarity Rarity
    {
        get
        {
            return TalentRarity.Rare;
        }
    }

    public override string ReferenceName
    {
        get
        {
            return "Gust Quiver";
        }
    }
    public override string Description
    {
        get
        {
            return "Your attacks have a " + ProcChance * 100f + "% chance fire an additional Basic Attack with Orbital Arrows after a delay.\n\nOrbital Arrows can hit enemies in any lanes";
        }
    }

    protected override List<GameplayElement> GetGameplayElementsToDisplay()
    {
        return new List<GameplayElement>() { new OrbitalArrowsGameplayElement() };
    }

    public override float ProcChance
    {
        get
        {
            return BONUS_ATTACK_CHANCE + (runManager == null ? 0f : runManager.CharacterSheet.QuiverProcChanceIncrease);
        }
    }

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), ProcChance * 100f);
    }

    protected override void FireDelayedBonusAttack(Bullet original_attack)
    {
        // Subscribing just before and unsubscribing just after means only attacks reported during
        // this call get orbital movement; ordinary basic attacks do not.
        runManager.PlayerInstance.OnBasicAttack.AddListener(OnBasicAttackFromBonusAttackFired);
        base.FireDelayedBonusAttack(original_attack);
        runManager.PlayerInstance.OnBasicAttack.RemoveListener(OnBasicAttackFromBonusAttackFired);
    }

    private void OnBasicAttackFromBonusAttackFired(Attack attack)
    {
        // Non-bullet attacks are left alone; bullets get the orbital movement style with the
        // character sheet's orbital attack delay.
        Bullet bullet = attack as Bullet;
        if(bullet != null)
        {
            OrbitalMovementStyle.ApplyMovementStyleToBullet(bullet, runManager.CharacterSheet.GetOrbitalAttackDelay());
        }
    }
}
