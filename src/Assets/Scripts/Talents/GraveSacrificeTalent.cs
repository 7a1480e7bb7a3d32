/*
 * Rare Sacrifice talent that, when a dying helper procs it, spawns a Gravestone where that helper
 * died. The talent itself applies no status effect. Decay is listed only so the description can
 * name what Gravestones apply. The proc roll, the one-second cooldown and the choice of helper all
 * come from HelperDeathTalent.
 */
using System.Collections.Generic;
using UnityEngine;

public class GraveSacrificeTalent : HelperDeathTalent
{
    public override string ReferenceName
    {
        get
        {
            return "Grave Sacrifice";
        }
    }

    public override string Description
    {
        get
        {
            return "Helpers have a " + (ProcChance * 100).ToString() + "% chance to spawn a "
                + "Gravestone when dying in combat\n\nGravestones apply "
                + StatusEffectsToDisplay()[0].Name + " when hit";
        }
    }

    public override TalentRarity Rarity
    {
        get
        {
            return TalentRarity.Rare;
        }
    }

    public override float BaseProcChance
    {
        get
        {
            // A 0.05 base chance. With All's Fair the chance becomes 0.07.
            return .05f;
        }
    }

    protected override List<GameplayElement> GetGameplayElementsToDisplay()
    {
        List<GameplayElement> gameplay_elements = new List<GameplayElement>();
        gameplay_elements.Add(new GravestonesGameplayElement());
        return gameplay_elements;
    }

    protected override List<StatusEffect> GetStatusEffectsToDisplay()
    {
        List<StatusEffect> effects = new List<StatusEffect>();
        effects.Add(new DecayStatusEffect());
        return effects;
    }

    protected override string GetLocalizedDescription()
    {
        // The format arguments are the percentage (5 at the base chance) and the Decay name.
        string output = string.Format(base.GetLocalizedDescription(), (ProcChance * 100), StatusEffectsToDisplay()[0].Name);
        return output;
    }

    public override void ProcTalent()
    {
        base.ProcTalent();
        // HelperDeathTalent stores the dying helper before calling ProcTalent, so this reads the
        // helper that triggered the proc.
        Helper helper = mostRecentlyProccingHelper;
        // The gravestone uses the helper's travel direction and its position at death.
        SummonerClass.SpawnGravestone(helper.TravelDirection, helper.transform.position);
    }
}
