/*
 * Volatile element whose description shows a 50 percent crit chance and the current critical hit
 * damage multiplier. The name is rewrapped in gray, and the plural equals the name.
 */
using UnityEngine;

public class VolatileEnhancementGameplayElement : GameplayElement
{
    public const float CRIT_CHANCE = 0.5f;

    public override string Name => "<color=#969696>" + base.Name + "</color>";

    public override string PluralName => this.Name;

    public override string AbilityDescription => TalentObjectDescription;

    public override string TalentObjectDescription
    {
        get
        {
            // Without a run manager the multiplier falls back to 2, so the text gets 50 and 2.
            float critMultiplier = runManager == null ? 2f : runManager.CharacterSheet.CriticalHitDamageMultiplier;

            return string.Format(base.TalentObjectDescription, CRIT_CHANCE * 100, critMultiplier);
        }
    }

    public override string AttackTag => "Volatile";

    public override bool ShowAttackTagInAbilityTooltip => false;
}
