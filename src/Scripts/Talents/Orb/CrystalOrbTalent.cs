/*
 * When an orb attack kills an enemy, drops extra experience gems worth 25% of that enemy's
 * experience value at its position, then calls ProcTalent.
 */
using System.Collections.Generic;

public class CrystalOrbTalent : Talent
{
    private const float ORB_EXPERIENCE_INCREASE = 0.25f;
    private LootManager lootManager;

    public override TalentRarity Rarity => TalentRarity.Rare;

    public override string ReferenceName => "Crystal Ball";

    public override string Description => $"Killing an enemy with an Orb grants {25f}% more experience";

    protected override List<GameplayElement> GetGameplayElementsToDisplay() => new List<GameplayElement>()
    {
        new OrbsGameplayElement()
    };

    protected override string GetLocalizedDescription() => string.Format(base.GetLocalizedDescription(), ORB_EXPERIENCE_INCREASE * 100f);

    public override void Equip()
    {
        this.combatManager.OnAttackKilled.AddListener(new UnityEngine.Events.UnityAction<Attack, Unit>(this.OnAttackKilled));
        // Looked up at equip time, because OnAttackKilled depends on it being set.
        this.lootManager = Manager.Get<LootManager>();
    }

    public void OnAttackKilled(Attack attack, Unit unit)
    {
        var enemy = unit as EnemyUnit;
        // Victims that are not enemies and attacks that are not orbs are ignored.
        if (enemy != null && attack.IsOrb)
        {
            // An enemy worth 8 experience gives gems worth 2.
            var experience = enemy.ExperienceValue * ORB_EXPERIENCE_INCREASE;
            this.lootManager.AddExperienceGemsToLocation(experience, enemy.transform.position);
            ProcTalent();
        }
    }
}
