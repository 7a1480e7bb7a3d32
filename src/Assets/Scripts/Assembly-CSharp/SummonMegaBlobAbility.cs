/*
 * Summons a Mega Blob that always crits and gets the run's blob damage and speed bonuses. It
 * always shows a suffix formatted with the crit damage multiplier. Its description says it splits
 * into two Lil' Blobs on death.
 */
using System.Collections.Generic;

public class SummonMegaBlobAbility : SummonAbility
{
    /// <summary>
    /// Matches the 2f fallback used in GetSuffix.
    /// </summary>
    private const float BASE_CRIT_DAMAGE_MULTIPLIER = 2f;
    public override string ReferenceName => "Squelchomega";

    public override string Description => base.Description + ". Splits into two Lil' Blobs on death";

    protected override bool SuffixActive()
    {
        return true;
    }

    /// <summary>
    /// Outside a run, the suffix shows a crit multiplier of 2.
    /// </summary>
    protected override string GetSuffix() => string.Format(base.GetSuffix(), runManager == null ? 2f : runManager.CharacterSheet.CriticalHitDamageMultiplier);

    protected override List<GameplayElement> GetGameplayElementsToDisplay()
    {
        List<GameplayElement> list = new List<GameplayElement>();
        list.Add(new BlobsGameplayElement());
        return list;
    }

    public override int BaseCost => 10;
    public override float BaseCooldown => 18f;
    public override string HelperReference => "MegaBlobHelper";
    protected override int BaseHits => 3;
    public override string EnemyReference => "Mega Blob";
    public override int Damage => base.Damage + runManager.CharacterSheet.BonusBlobDamage;
    public override float ProjectileSpeed => base.ProjectileSpeed * (1.5f + runManager.CharacterSheet.BonusBlobSpeed);
    protected override float CriticalStrikeChance => 1f;
}
