/*
 * A stronger variant of CrawleyJockeyPack: four jockeys ridden by Skelebobs. The description fills
 * the localized jockey text with the count and the plural name of the jockey enemy.
 */
using UnityEngine;

public class CrawleyJockey2Pack : CrawleyJockeyPack
{
    public override string Description
    {
        get
        {
            return string.Format(
                Manager.Get<LocalizationManager>().GetLocalizedValue("EnemyPack-CrawleyJockey-Description"),
                crawleyJockeysToSpawn,
                GetCrawleyJockeyToSpawn().PluralName
            );
        }
    }

    public override TalentRarity Rarity { get { return TalentRarity.Rare; } }
    protected override string crawleyJockeyRider => "Skelebob";
    protected override int crawleyJockeysToSpawn => 4;
}
