using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[Collection("Engine")]
public class PlayerClassTests
{
    public static IEnumerable<object[]> ClassReferences => PlayerClass.Classes.Select(c => new object[] { c.ReferenceName });

    private static readonly TalentRarity[] POOL_RARITIES = { TalentRarity.Common, TalentRarity.Rare, TalentRarity.Epic, TalentRarity.Legendary, TalentRarity.Mythic };

    // Everything a class's tree may draw a talent from before any package is discovered
    private static List<Type> GetClassPools(PlayerClass player_class)
    {
        return player_class.PoolSizeByCommonTalent.Keys
            .Concat(player_class.BaseRareTalents).Concat(player_class.BaseEpicTalents)
            .Concat(player_class.BaseLegendaryTalents).Concat(player_class.BaseMythicTalents)
            .Concat(player_class.ClassTraitBlocks.SelectMany(b => b.Choices))
            .Concat(player_class.RunData.ActiveTalentPackages.SelectMany(p => p.RareTalentTypes.Concat(p.EpicTalentTypes))).ToList();
    }

    [Fact]
    public void GetClassOfNameFindsEveryClassByItsReferenceName()
    {
        Assert.Equal(7, PlayerClass.Classes.Count);
        Assert.Equal("ArcherClass", PlayerClass.Classes[0].ReferenceName);

        foreach (PlayerClass player_class in PlayerClass.Classes)
        {
            Assert.Same(player_class, PlayerClass.GetClassOfName(player_class.ReferenceName));
            Assert.Equal(player_class.GetType().Name, player_class.ReferenceName);
        }
    }

    [Theory]
    [MemberData(nameof(ClassReferences))]
    public void RunDataDrawsEveryRarityFromTheClassPools(string class_reference)
    {
        TestGame.Start();
        PlayerClass.RegenerateAllRunData();
        PlayerClass player_class = PlayerClass.GetClassOfName(class_reference);
        player_class.GenerateNewRunData();
        List<Type> pools = GetClassPools(player_class);

        Assert.Subset(new HashSet<Type>(pools), new HashSet<Type>(player_class.RunData.RareTypes.Concat(player_class.RunData.EpicTypes)));

        foreach (TalentRarity rarity in POOL_RARITIES)
        {
            Type type = player_class.GetRandomTalentType(rarity);
            Assert.NotNull(type);
            Assert.Contains(type, pools);
            Assert.Equal(rarity, ((Talent)Activator.CreateInstance(type)).Rarity);
        }
    }
}
