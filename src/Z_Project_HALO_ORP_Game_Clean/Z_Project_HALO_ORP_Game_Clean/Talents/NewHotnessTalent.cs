/*
 * On each shop reroll, rolls a 25% chance; on success it runs ProcTalent on every purchased
 * SpreeTalent, then on itself.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class NewHotnessTalent : Talent
{
    const float PROC_CHANCE = .25f;
    public override string ReferenceName => "New Hotness";

    public override string Description => $"Rerolling the Shop has a {PROC_CHANCE * 100f}% chance to Activate your Spree Talents";

    public override TalentRarity Rarity => TalentRarity.Epic;

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), PROC_CHANCE * 100f);
    }

    public override void Equip()
    {
        runManager.OnShopRerolled.AddListener(OnShopRerolled);
    }

    void OnShopRerolled()
    {
        // The check uses >=, so a roll of 0.1 succeeds and a roll of exactly 0.25 fails.
        if (Random.value >= PROC_CHANCE) return;
        // The list is built from PurchasedTalents at reroll time, so spree talents bought later
        // are included on later rerolls.
        List<Talent> sprees = runManager.CharacterSheet.PurchasedTalents.Where(t => t is SpreeTalent).ToList();
        for(int i = 0;i < sprees.Count;i++)
        {
            (sprees[i] as SpreeTalent).ProcTalent();
        }
        ProcTalent();


    }
}
