/*
 * Rare Sacrifice talent that spawns a half-size mini Bonepile helper from a helper that dies in
 * combat, at 5% base chance. It goes through SpawnHelperOnHelperDeathTalent's spawn path. It then
 * zeroes both the helper's own hits and the bonus hits of the projectile it fires.
 */
using UnityEngine;

public class GrimSacrificeTalent : SpawnHelperOnHelperDeathTalent
{
    private const int SKELEBOB_BASE_HITS = 0;

    public override string ReferenceName
    {
        get
        {
            return "Grim Sacrifice";
        }
    }

    public override string Description
    {
        get
        {
            return "Helpers have a " + (ProcChance*100).ToString() + "% chance to spawn a mini Bonepile when dying in combat";
        }
    }

    public override float BaseProcChance
    {
        get
        {
            return .05f;
        }
    }

    public override TalentRarity Rarity
    {
        get
        {
            return TalentRarity.Rare;
        }
    }

    public override string HelperToSpawnReference
    {
        get
        {
            return "MiniSkullHelper";
        }
    }

    public override string EnemyBasisReference
    {
        get
        {
            return "Bone Pile";
        }
    }

    protected override string GetLocalizedDescription()
    {
        string output = string.Format(base.GetLocalizedDescription(), (ProcChance * 100f));
        return output;
    }

    protected override Helper SpawnHelper()
    {
        Helper helper = base.SpawnHelper();
        if (helper == null)
            return null;
        // Assignment replaces the prefab's hit count rather than adding to it.
        helper.BaseHits = SKELEBOB_BASE_HITS;
        // The spawned helper's prefab must carry a FireProjectileEventResponder, or this line
        // throws.
        helper.GetComponent<FireProjectileEventResponder>().Execution.BonusHits = SKELEBOB_BASE_HITS;
        return helper;
    }
}
