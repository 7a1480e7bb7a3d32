/*
 * Lowers ability cost by 5. If the character already has abilities when applied, only the first
 * gets the reduction; otherwise each ability gained later gets it.
 */
using System.Linq;
using UnityEngine.Events;

public class RareWizardRelic : RareRelic
{
    private const int MANA_COST_REDUCTION = 5;

    public override string PositiveDescription => string.Format(base.PositiveDescription, MANA_COST_REDUCTION);

    protected override void Apply()
    {
        base.Apply();

        // Returning here adds no listener, so abilities gained after this point keep their full
        // cost.
        if(runManager.CharacterSheet.AbilityList.Count > 0)
        {
            OnAbilityGained(runManager.CharacterSheet.AbilityList.FirstOrDefault());
            return;
        }

        runManager.OnAbilityGained.AddListener(OnAbilityGained);
    }

    private void OnAbilityGained(Ability ability)
    {
        ability.CostReduction += MANA_COST_REDUCTION;
    }
}
