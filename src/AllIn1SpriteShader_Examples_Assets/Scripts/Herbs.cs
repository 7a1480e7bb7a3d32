/*
 * Resource that keeps a separate count for each of four herb types instead of using CurrentValue.
 * Counts are clamped to 0..99, and an event reports each real increase. Random herbs come from a
 * 16-entry pool with 4 entries per type, drawn without replacement and refilled when empty. So
 * every 16 draws give each type exactly four times. Changing the resource as a whole changes all
 * four counts by the same amount.
 */
using System;
using System.Collections.Generic;
using Febucci.TextAnimatorForUnity;
using UnityEngine;

public class Herbs : Resource
{
    public Dictionary<HerbType, int> HerbCountsByHerbType;
    public List<HerbType> HerbPool;
    public const int MAXIMUM_HERB_COUNT = 99;
    protected override OnDayStartSetting onDayStartSetting => OnDayStartSetting.NoChange;
    public override bool HideResourceBar => true;
    /// <summary>
    /// The cap of 0 applies to MaximumValue through ChangeMaximumResource; the herb counts use
    /// their own cap of 99.
    /// </summary>
    protected override int absoluteMaximumResource => 0;
    public override bool ShowResourceGainParticles => false;

    public Herbs()
	{
        // Every type starts at zero so that GetHerbCount can index the dictionary without a
        // missing key.
        Dictionary<HerbType, int> dictionary = new Dictionary<HerbType, int>();
        dictionary.Add(HerbType.Bloodthistle, 0);
        dictionary.Add(HerbType.Bubblebloom, 0);
        dictionary.Add(HerbType.Cinderoot, 0);
        dictionary.Add(HerbType.Mageleaf, 0);
        HerbCountsByHerbType = dictionary;
        HerbPool = new List<HerbType>();
    }
    
	public override void InitialiseForClass(CharacterSheet character_sheet)
    {
        base.InitialiseForClass(character_sheet);
        // Each class starts with one Mageleaf.
        ChangeHerbCount(HerbType.Mageleaf, 1);
    }

    public HerbType GetRandomHerb()
    {
        // Refills only once the pool is empty, so a full cycle is used up before any type repeats
        // more than four times.
        if (HerbPool.Count <= 0) HerbPool = GenerateNewHerbPool();

        int index = UnityEngine.Random.Range(0, HerbPool.Count);
        HerbType result = HerbPool[index];
        HerbPool.RemoveAt(index);
        return result;
    }

    private List<HerbType> GenerateNewHerbPool()
    {
        List<HerbType> list = new List<HerbType>();
        for (int i = 0; i < 4; i++)
        {
            for (int j = 0; j < 4; j++)
            {
                // Casts indices 0 to 3, so the pool covers the first four HerbType values.
                list.Add((HerbType)i);
            }
        }
        return list;
    }

    public int GetHerbCount(HerbType type)
    {
        // Throws for a type that is not one of the four keys set in the constructor.
        return HerbCountsByHerbType[type];
    }

    public Sprite GetHerbIcon(HerbType type)
    {
        return resourcesManager.GetIngredientIcon(type.ToString());
    }

    public void ChangeHerbCount(HerbType type, int change, bool report_change = true)
    {
        int herbCount = GetHerbCount(type);
        HerbCountsByHerbType[type] = Mathf.Clamp(herbCount + change, 0, MAXIMUM_HERB_COUNT);

        // Reports only if the count really rose. Example: 98 + 5 clamps to 99 and reports a gain
        // of 1; 99 + 1 stays 99 and reports nothing.
        if (change > 0 && (HerbCountsByHerbType[type] - herbCount) > 0 & report_change)
            runManager.OnHerbAdded.Invoke(type);
    }

    public override void ChangeCurrentResource(int value)
    {
        // Overrides the base so a value such as 1 adds one of each herb instead of changing
        // CurrentValue.
        for (int i = 0; i < 4; i++)
        {
            HerbType type = (HerbType)i;
            ChangeHerbCount(type, value);
        }
    }

    public static HerbType GetRandomHerbType()
    {
        return GetRandomHerbType(new List<HerbType>());
    }

    public static HerbType GetRandomHerbType(List<HerbType> exclusions)
    {
        int herb_index = -1;

        // Draws again until it finds an index not in exclusions, so callers must leave at least
        // one of the four types free or the loop never ends.
        while (herb_index < 0 || exclusions.Exists((HerbType e) => (int)e == herb_index))
        {
            herb_index = UnityEngine.Random.Range(0, 4);
        }
        return (HerbType)herb_index;
    }
}
