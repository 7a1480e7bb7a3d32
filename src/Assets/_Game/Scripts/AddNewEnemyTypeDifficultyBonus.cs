/*
 * Adds locked enemy types to the level's spawn pool as a difficulty bonus. Add picks the targets
 * once, unless they were set beforehand. It starts from the level's locked enemies and filters
 * them by TargetChallengeLevel unless that level is Easy. It then takes either every candidate or
 * one or two random ones, and passes each target to AddEnemyToSpawnPool. Description and
 * EnemyBonusRarity read the same level state and targets to choose their localized text and
 * rarity. The bonus is never offered as a random bonus, and Remove does nothing.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class AddNewEnemyTypeDifficultyBonus : EnemyDifficultyBonus
{
    public List<EnemySpawn> TargetEnemySpawns;
    public EnemyChallengeLevel TargetChallengeLevel;

    public override bool CanUseAsRandomDifficultyBonus => false;

    public override string Description
    {
        get
        {
            // When nothing is left locked, the all-enemies text wins over any targets; a null
            // levelManager skips this check.
            if (levelManager != null && levelManager.LockedEnemies.Count == 0)
            {
                return Manager.Get<LocalizationManager>().GetLocalizedValue("Curse-AddNewEnemyTypeEnemyBonus-DescriptionAllEnemies");
            }

            // Targets are only filled in by Add, so until then the general text is shown.
            if (TargetEnemySpawns == null)
            {
                return Manager.Get<LocalizationManager>().GetLocalizedValue("Curse-AddNewEnemyTypeEnemyBonus-DescriptionGeneral");
            }

            // Three or more targets name just the first three; for example, four targets still
            // show three names.
            if (TargetEnemySpawns.Count > 2)
            {
                return string.Format(Manager.Get<LocalizationManager>().GetLocalizedValue("Curse-AddNewEnemyTypeEnemyBonus-DescriptionTriplet"), TargetEnemySpawns[0].Enemy.Name, TargetEnemySpawns[1].Enemy.Name, TargetEnemySpawns[2].Enemy.Name);
            }

            if (TargetEnemySpawns.Count > 1)
            {
                return string.Format(Manager.Get<LocalizationManager>().GetLocalizedValue("Curse-AddNewEnemyTypeEnemyBonus-DescriptionPair"), TargetEnemySpawns[0].Enemy.Name, TargetEnemySpawns[1].Enemy.Name);
            }

            return string.Format(Manager.Get<LocalizationManager>().GetLocalizedValue("Curse-AddNewEnemyTypeEnemyBonus-Description"), TargetEnemySpawns[0].Enemy.Name);
        }
    }

    public override TalentRarity EnemyBonusRarity
    {
        get
        {
            // Without a levelManager the rarity is Common; with nothing locked it is Epic;
            // otherwise it follows TargetChallengeLevel, and unlisted levels fall back to Common.
            if (levelManager == null)
            {
                return TalentRarity.Common;
            }

            if (levelManager.LockedEnemies.Count == 0)
            {
                return TalentRarity.Epic;
            }

            switch (TargetChallengeLevel)
            {
                case EnemyChallengeLevel.Easy:
                    return TalentRarity.Common;
                case EnemyChallengeLevel.Medium:
                    return TalentRarity.Rare;
                case EnemyChallengeLevel.Hard:
                    return TalentRarity.Epic;
                default:
                    return TalentRarity.Common;
            }
        }
    }

    public override string IconReference => "TenaciousDemons";

    public override void Add()
    {
        // Nothing is locked, so nothing is added and TargetEnemySpawns is left as it was.
        if (levelManager.LockedEnemies.Count <= 0)
        {
            return;
        }

        // Selection runs only while the list is null; a preset list, or one filled by an earlier
        // call, is reused as is.
        if (TargetEnemySpawns == null)
        {
            List<EnemySpawn> spawn_eligible = levelManager.LockedEnemies;

            // Easy uses every locked enemy. Other levels keep only matching enemies and fall back
            // to the full locked list with an error when none match, so the candidates are never
            // empty past this point.
            if (TargetChallengeLevel != EnemyChallengeLevel.Easy)
            {
                List<EnemySpawn> temp_spawn_eligible = spawn_eligible.Where(e => e.Enemy.ChallengeLevel == TargetChallengeLevel).ToList();

                if(temp_spawn_eligible.Count <= 0)
                {
                    Debug.LogError("Could not find enemy of challenge level: " + TargetChallengeLevel.ToString());
                }
                else
                {
                    spawn_eligible = temp_spawn_eligible;
                }
            }

            TargetEnemySpawns = new List<EnemySpawn>();

            // With this character flag every candidate is added, except on night 2, which takes
            // the single-pick path below.
            if (runManager.CharacterSheet.AddAllEnemyTypesAtNight5And10And15 && levelManager.CurrentNight != 2)
            {
                TargetEnemySpawns.AddRange(spawn_eligible);
            }
            else
            {


                // The int overload of Random.Range excludes its upper bound, so the index stays
                // within 0..Count-1.
                EnemySpawn enemy_spawn = spawn_eligible[Random.Range(0, spawn_eligible.Count)];
                TargetEnemySpawns.Add(enemy_spawn);

                if (TargetChallengeLevel == EnemyChallengeLevel.Medium || TargetChallengeLevel == EnemyChallengeLevel.Hard)
                {
                    if (runManager.CharacterSheet.AdditionalEnemyTypesAtNight10And15)
                    {
                        // Dropping the first pick makes the second pick a different enemy; with
                        // only one candidate, just one target is added.
                        spawn_eligible.Remove(enemy_spawn);

                        if (spawn_eligible.Count > 0)
                        {
                            TargetEnemySpawns.Add(spawn_eligible[Random.Range(0, spawn_eligible.Count)]);
                        }
                    }
                }
            }
        }

        for (int i = 0; i < TargetEnemySpawns.Count; i++)
        {
            levelManager.AddEnemyToSpawnPool(TargetEnemySpawns[i]);
        }
    }

    public override void Remove()
    {

    }
}
