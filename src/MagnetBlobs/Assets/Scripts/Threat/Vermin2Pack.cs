/*
 * Legendary variant of the Vermin pack that spawns ten Gulf enemies with random elite traits, 0.5
 * seconds apart, using an exit position override of 4.0.
 */
using System;
using UnityEngine;

public class Vermin2Pack : VerminPack
{
    #region Public Properties

    /// <summary>
    /// The localized Vermin description receives the count 10 as its first argument and the spawned
    /// enemy's name as its second.
    /// </summary>
    public override string Description { get { return string.Format(Manager.Get<LocalizationManager>().GetLocalizedValue("EnemyPack-Vermin-Description"), enemiesToSpawn, GetEnemyToSpawn().Name); } }
    public override TalentRarity Rarity { get { return TalentRarity.Legendary; } }
    public override string RepresentativeEnemyReference { get { return "Gulf"; } }

    #endregion

    #region Overridden Methods

    protected override int enemiesToSpawn { get { return 10; } }
    protected override string enemyToSpawn { get { return "Gulf"; } }
    protected override EliteTraitType EliteTrait { get { return EliteTraitType.Random; } }
    protected override float exitPostionOverride { get { return 4.0f; } }
    protected override float timeBetweenSpawns { get { return 0.5f; } }

    #endregion
}
