/*
 * Raises the experience held by every experience gem on the floor by half, skipping gems already
 * at maximum scale, and grows each raised gem toward the general ability colour.
 */
using System.Linq;
using UnityEngine;

public class KnowledgeIsPowerAbility : Ability
{
    const float EXPERIENCE_MULTIPLIER = 0.5f;

    public override string ReferenceName => "Knowledge is Power";
    public override string Description => "Increase the experience granted by all experience gems on the floor by " + (EXPERIENCE_MULTIPLIER * 100f) + "%";
    public override int BaseCost => 10;
    public override float BaseCooldown => 45;

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), EXPERIENCE_MULTIPLIER * 100f);
    }

    protected override void Cast()
    {
        // Copies the loot list to an array, so the loop works on a snapshot taken at cast time.
        LootObject[] loot = Manager.Get<LootManager>().LootObjects.ToArray();

        Color abilityColour = colourManager.GetGeneralAbilityColour();
        for (int i = 0; i < loot.Length; i++)
        {
            if(loot[i] is ExperienceGrantingObject experience)
            {
                float multiplier = 1f + EXPERIENCE_MULTIPLIER;
                // Gems at maximum scale get neither more experience nor the animation; otherwise a
                // 10 experience gem becomes 15 and animates to scale 1.5 over 0.25 seconds.
                if(!experience.MaximumScaleReached)
                {
                    experience.SetExperienceToGrant(experience.ExperienceToGrant * multiplier);
                    experience.AnimateToScaleAndColor(multiplier, abilityColour, 0.25f);
                }
            }
        }
    }
}
