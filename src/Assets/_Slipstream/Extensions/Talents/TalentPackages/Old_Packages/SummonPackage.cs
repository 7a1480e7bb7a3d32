/*
 * Talent package with two rare talents and two abilities but no epic override, so EpicTalentTypes
 * is the base's empty list; keys derive from the class name, giving 'AbilityHelper'.
 */
using System;

public class AbilityHelperPackage : TalentPackage
{
    public override string ReferenceName => "Forever Home";

    public override System.Collections.Generic.List<Type> RareTalentTypes
    {
        get
        {
            var list = new System.Collections.Generic.List<Type>() {
                typeof(GoodNutritionTalent),
                typeof(BFFsTalent)
            };
            return list;
        }
    }
    public override System.Collections.Generic.List<Type> AbilityTypes
    {
        get
        {
            var list = new System.Collections.Generic.List<Type> {
                typeof(SummonLorgeAbility),
                typeof(CallOfTheHauntedAbility)
            };
            return list;
        }
    }

    public override Type ShowcaseTalentAType => typeof(BFFsTalent);
    /// <summary>
    /// 'CallOfTheHauntedAbility' falls back to the ability icon 'CallOfTheHaunted' if the talent
    /// lookup on the full name returns null.
    /// </summary>
    public override Type ShowcaseTalentBType => typeof(CallOfTheHauntedAbility);
}
