/*
 * Once applied, listens to the combat manager's destroyed-attack event and, for each destroyed
 * attack tagged Gravestone, drops experience gems at its position.
 */
using System.Linq;
using UnityEngine;

public class MythicSummonerRelic : MythicRelic
{
    private LootManager lootManager;
    private CombatManager combatManager;

    protected override void Apply()
    {
        base.Apply();
        lootManager = Manager.Get<LootManager>();
        combatManager = Manager.Get<CombatManager>();

        combatManager.OnAttackDestroyed.AddListener(OnAttackDestroyed);
    }

    private void OnAttackDestroyed(Attack attack)
    {
        if(!attack.Tags.Contains("Gravestone")) { return; }

        // Gem amount is 5 scaled by the run's experience bonus ratio, e.g. 7.5 at a ratio of 1.5.
        lootManager.AddExperienceGemsToLocation(5f * runManager.GetExperienceBonusRatio(), attack.transform.position);
    }
}
