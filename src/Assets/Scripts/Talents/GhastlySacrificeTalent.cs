/*
 * Epic Sacrifice talent that fires a half-size Spectral Buster helper from every dying helper,
 * subject to the shared one-second cooldown and the helper cap. It reuses
 * SpawnHelperOnHelperDeathTalent's spawn path. It overrides the helper's speed, bob, hits and
 * damage, then marks the result spectral with no self-knockback.
 */
using UnityEngine;

public class GhastlySacrificeTalent : SpawnHelperOnHelperDeathTalent
{
    public override string ReferenceName
    {
        get
        {
            return "Ghastly Sacrifice";
        }
    }

    public override string Description
    {
        get
        {
            return "Helpers spawn a tiny Spectral Buster upon death, knocking back enemies it passes through";
        }
    }

    public override float BaseProcChance
    {
        get
        {
            // Random.value never exceeds 1, so the roll always passes. All's Fair can push the
            // total above 1 with no further effect.
            return 1f;
        }
    }

    public override TalentRarity Rarity
    {
        get
        {
            return TalentRarity.Epic;
        }
    }

    public override string HelperToSpawnReference
    {
        get
        {
            return "BusterHelper";
        }
    }

    public override string EnemyBasisReference
    {
        get
        {
            return "Buster";
        }
    }

    public override float ProjectileSpeed
    {
        get
        {
            // The speed is twice the Buster prefab's base movement speed, and the bob is a quarter
            // of its offset.
            return base.ProjectileSpeed * 2f;
        }
    }

    public override float ProjectileBobOffset
    {
        get
        {
            return base.ProjectileBobOffset * 0.25f;
        }
    }

    public override bool ShouldShowProcAnimation
    {
        get
        {
            return false;
        }
    }

    protected override int BaseHits
    {
        get
        {
            // 1000 is added to the prefab's hits so the helper passes through enemies instead of
            // expiring on them.
            return 1000;
        }
    }

    public override int Damage
    {
        get
        {
            // With zero damage the helper only displaces enemies.
            return 0;
        }
    }

    protected override Helper SpawnHelper()
    {
        Helper helper = base.SpawnHelper();
        if (helper == null)
            return null;
        // These settings run only when a helper was actually spawned.
        helper.KnockbackFromHitRatio = 0f;
        helper.Spectral = true;
        return helper;
    }
}
