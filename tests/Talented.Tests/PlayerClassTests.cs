/*
 * Checks, for every class, that the talent tree built at the start of a run draws only on that
 * class's own pools. Each class gets a fresh TestGame.Start, has its name written into the save
 * and its run data regenerated before InGame loads, so the tree is built for that class.
 * GetClassPools gathers the allowed types, and every talent in the tree with one of the five pool
 * rarities, ability gains aside, must be among them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[Collection("Engine")]
public class PlayerClassTests
{
    private static readonly TalentRarity[] POOL_RARITIES = { TalentRarity.Common, TalentRarity.Rare, TalentRarity.Epic, TalentRarity.Legendary, TalentRarity.Mythic };

    // Everything a class's tree may draw a talent from before any package is discovered
    private static List<Type> GetClassPools(PlayerClass player_class)
    {
        // The commons are the keys of PoolSizeByCommonTalent; the trait choices and the rare and
        // epic types of the active packages count as well.
        return player_class.PoolSizeByCommonTalent.Keys
            .Concat(player_class.BaseRareTalents).Concat(player_class.BaseEpicTalents)
            .Concat(player_class.BaseLegendaryTalents).Concat(player_class.BaseMythicTalents)
            .Concat(player_class.ClassTraitBlocks.SelectMany(b => b.Choices))
            .Concat(player_class.RunData.ActiveTalentPackages.SelectMany(p => p.RareTalentTypes.Concat(p.EpicTalentTypes))).ToList();
    }

    [Fact]
    public void EachClassGetsATalentTreeBuiltFromItsOwnPools()
    {
        // The names are read once before the loop, and each pass starts the game anew, so no
        // class's run inherits another's state.
        foreach (string class_reference in PlayerClass.Classes.Select(c => c.ReferenceName).ToList())
        {
            TestGame.Start();
            Engine.Frame();
            SaveManager.SetPreviouslySelectedClassType(class_reference);
            PlayerClass.RegenerateAllRunData();
            SceneManager.LoadScene("InGame");

            // The manager may not exist yet in the first frames after the scene loads, so it is
            // null-checked before Initialised is read; after 30 frames the assert below reports
            // the failure.
            for (int i = 0; i < 30 && (Manager.Get<TalentManager>() == null || !Manager.Get<TalentManager>().Initialised); i++)
            {
                Engine.Frame();
            }

            TalentManager talent_manager = Manager.Get<TalentManager>();
            PlayerClass player_class = Manager.Get<RunManager>().CharacterClass;
            Assert.True(talent_manager.Initialised);
            Assert.Equal(class_reference, player_class.ReferenceName);

            List<Type> pools = GetClassPools(player_class);
            List<Talent> pool_talents = talent_manager.TalentsByPosition.Values
                .Where(t => POOL_RARITIES.Contains(t.Rarity) && !(t is AbilityGainTalent)).ToList();

            Assert.NotEmpty(pool_talents);
            Assert.All(pool_talents, t => Assert.Contains(t.GetType(), pools));
        }
    }
}
