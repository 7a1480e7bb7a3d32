/*
 * Summons an Omegoo: 20 cost, 30 s cooldown, three base hits, and crits on every hit. It adds the
 * run's blob damage and speed bonuses and always shows a suffix with the crit damage multiplier.
 * Its description says it splits into two Mega Blobs on death.
 */
using System.Collections.Generic;

public class SummonOmegooAbility : SummonAbility
{
    /// <summary>
    /// Matches the 2f fallback used in GetSuffix.
    /// </summary>
    private const float BASE_CRIT_DAMAGE_MULTIPLIER = 2f;
    public override string ReferenceName => "Squelchomination";

    public override string Description => base.Description + ". Splits into two Mega Blobs on death";

    protected override List<GameplayElement> GetGameplayElementsToDisplay()
    {
        List<GameplayElement> list = new List<GameplayElement>();
        list.Add(new BlobsGameplayElement());
        return list;
    }

    protected override bool SuffixActive()
    {
        return true;
    }

    /// <summary>
    /// Outside a run, the suffix shows a crit multiplier of 2.
    /// </summary>
    protected override string GetSuffix() => string.Format(base.GetSuffix(), runManager == null ? 2f : runManager.CharacterSheet.CriticalHitDamageMultiplier);

    public override int BaseCost => 20;
    public override float BaseCooldown => 30f;
    public override string HelperReference => "OmegooHelper";
    protected override int BaseHits => 3;
    public override string EnemyReference => "Omegoo";
    protected override float CriticalStrikeChance => 1f;

    public override int Damage => base.Damage + runManager.CharacterSheet.BonusBlobDamage;
    public override float ProjectileSpeed => base.ProjectileSpeed * (1.5f + runManager.CharacterSheet.BonusBlobSpeed);
}
