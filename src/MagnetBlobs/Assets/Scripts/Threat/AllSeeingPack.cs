/*
 * Combines several other enemy packs into one mythic pack by drawing from fixed pools of pack
 * types, one pool per rarity. The constructor fills an ordered list of rarities and a dictionary
 * that maps each rarity to its candidate pack types. GenerateChosenPacks then walks that list,
 * asks the base class's ChoosePacksFromPool for picks from each pool, and joins the results.
 * GenerateEnemyPackPool returns null, so the selection comes from GenerateChosenPacks rather than
 * from a single flat pool.
 */
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine;

public class AllSeeingPack : ComboEnemyPack 
{
    #region Public Properties

    /// <summary>
    /// The base description is a format string whose placeholder receives EnemyPacksToSpawn, so it
    /// reads with the value 2.
    /// </summary>
    public override string Description { get { return string.Format(base.Description, EnemyPacksToSpawn); } }
    public override string RepresentativeTalentIcon { get { return "Omnicience"; } }
    public override TalentRarity Rarity { get { return TalentRarity.Mythic; } }
    protected override int EnemyPacksToSpawn { get { return 2; } }

    #endregion

    #region Overridden Methods

    protected override List<Type> GenerateChosenPacks()
    {
        List<Type> packs = new List<Type>();

        // Rarities are visited in list order, so the result holds the Common picks first, then
        // Rare, Epic and Legendary.
        for (int i = 0; i < raritiesToSpawn.Count; ++i)
        {
            // The dictionary indexer throws KeyNotFoundException if a rarity in raritiesToSpawn
            // has no pool entry, so the two collections must be edited together.
            List<Type> pool = packPoolsByRarity[raritiesToSpawn[i]];
            List<Type> chosen_packs = ChoosePacksFromPool(pool);

            packs.AddRange(chosen_packs);
        }

        return packs;
    }

    public override List<Type> GenerateEnemyPackPool()
    {
        return null;
    }

    #endregion

    #region Private Properties

    public AllSeeingPack() : base()
    {
        raritiesToSpawn = new List<TalentRarity>
        {
            TalentRarity.Common,
            TalentRarity.Rare,
            TalentRarity.Epic,
            TalentRarity.Legendary,
        };

        // Pool sizes are 10 Common, 10 Rare, 9 Epic and 5 Legendary. Mythic has no pool, which
        // would matter only if Mythic were added to raritiesToSpawn.
        packPoolsByRarity = new Dictionary<TalentRarity, List<Type>>
        {
            { 
                TalentRarity.Common, new List<Type>()
                {
                    typeof(FourGooglyPack),
                    typeof(TripletsPack),
                    typeof(VerminPack),
                    typeof(SproutPack),
                    typeof(FeatherTouchPack),
                    typeof(BooPack),
                    typeof(RatPackPack),
                    typeof(SquashEmPack),
                    typeof(SharpshooterPack),
                    typeof(ChainLinkPack),
                }
            },
            { 
                TalentRarity.Rare, new List<Type>()
                {
                    typeof(IckyPack),
                    typeof(DPSRacePack),
                    typeof(DanglePack),
                    typeof(MolinPack),
                    typeof(RepligooPack),
                    typeof(WoodYouStopPack),
                    typeof(MushroomMenPack),
                    typeof(Triplets2Pack),
                    typeof(MonkchPack),
                    typeof(AdventurersPack),
                }
            },
            { 
                TalentRarity.Epic, new List<Type>()
                {
                    typeof(LivingForestPack),
                    typeof(QueenOfSpeedPack),
                    typeof(RevengePack),
                    typeof(LunchPack),
                    typeof(Graveyard2Pack),
                    typeof(RainbonesPack),
                    typeof(PhantomPack),
                    typeof(DigForTreasure2Pack),
                    typeof(Triplets3Pack),
                }
            },
            { 
                TalentRarity.Legendary, new List<Type>()
                {
                    typeof(KillerQueensPack),
                    typeof(DinnerPack),
                    typeof(CrawleyJockey3Pack),
                    typeof(Vermin2Pack),
                    typeof(Graveyard3Pack),
                }
            },
        };
    }

    private List<TalentRarity> raritiesToSpawn;
    private Dictionary<TalentRarity, List<Type>> packPoolsByRarity;

    #endregion
}
