/*
 * Lowers the flat cooldown modifier of one ability by 2. It uses the first ability already held,
 * or otherwise waits for the next ability gained.
 */
using System.Linq;
using UnityEngine;

public class RareArcherRelic : RareRelic
{
    private const float STARTING_ABILITY_FLAT_COOLDOWN = 2f;
    public override string PositiveDescription => string.Format(base.PositiveDescription, STARTING_ABILITY_FLAT_COOLDOWN);

    protected override void Apply()
    {
        base.Apply();
        if (runManager.CharacterSheet.AbilityList.Count > 0)
        {
            OnAbilityGained(runManager.CharacterSheet.AbilityList.FirstOrDefault());
        }
        else
        {
            runManager.OnAbilityGained.AddListener(OnAbilityGained);
        }
    }

    private void OnAbilityGained(Ability ability)
    {
        ability.FlatCooldownModifier -= STARTING_ABILITY_FLAT_COOLDOWN;
        // Unsubscribing after the first call limits the change to one ability; for example, a
        // modifier of 0 becomes -2.
        runManager.OnAbilityGained.RemoveListener(OnAbilityGained);
    }
}
