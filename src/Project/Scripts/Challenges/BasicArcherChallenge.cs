/*
 * Defines an archer test challenge by returning fixed data: enemy bonus types and talent types
 * each paired with an integer, two abilities, and two enemy reference names. Each getter builds a
 * new list on every read, so a caller that changes the result does not affect later reads.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BasicArcherChallenge : TestChallenge
{
    public override string ClassReference => "ArcherClass";
    public override List<(Type, int)> AddedEnemyBonusTypes
    {
        get
        {
            // The integers are fixed here, and the largest is 6, for SpawnRateIncrease.
            return new List<(Type, int)>()
            {
                (typeof(EnemySpeedUp), 3),                
                (typeof(EnemyHealthIncrease), 2),               
                (typeof(EnemyEliteChanceIncrease), 4),                
                (typeof(EnemySpawnIncrease), 2),                
                (typeof(SpawnRateIncrease), 6),
                (typeof(LongerDaysDifficultyBonus), 4),
            };
        }
    }
    public override List<(Type, int)> AddedTalentTypes
    {
        get
        {
            // TwinStrikeTalent carries the smallest value, 1, and AttackSpeedUpTalent and
            // CritUpTalent carry the largest, 15.
            return new List<(Type, int)>()
            {
                (typeof(AttackSpeedUpTalent), 15),
                (typeof(HealthUpTalent), 6),
                (typeof(CritUpTalent), 15),
                (typeof(DamageUpTalent), 5),
                (typeof(RangeUpTalent), 4),
                (typeof(KnockbackUpTalent), 8),
                (typeof(TwinStrikeTalent), 1),                
                (typeof(SparkQuiverTalent), 4),
                (typeof(BlastPowderTalent), 4),
                (typeof(EnchantedWeaponTalent), 2),
            };
        }
    }

    public override List<Ability> AddedAbilities
    {
        get
        {
            // New ability instances are created on every read, so separate reads never share
            // ability state.
            List<Ability> list = new List<Ability>();

            list.Add(new QuickFireAbility());
            list.Add(new HailOfArrowsAbility());

            return list;
        }
    }

    public override List<string> AddedEnemyReferences
    {
        get
        {
            // The names are plain strings, so the space in "Mega Blob" is part of the reference.
            List<string> references = new List<string>();

            references.Add("Tronk");
            references.Add("Mega Blob");

            return references;
        }
    }
}
