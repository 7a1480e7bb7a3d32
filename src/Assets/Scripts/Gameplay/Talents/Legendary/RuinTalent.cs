/// <summary>
/// Legendary talent that keeps the ability, Soulflame and Poisoned critical strike chances equal to
/// the basic Critical Strike chance. Equip copies the current value once and then subscribes, so
/// the three copies follow every later change.
/// </summary>
public class RuinTalent : Talent {
    public override string ReferenceName {
        get {
            return "Ruin";
        }
    }

    public override string Description {
        get {
            // These calls go to GetGameplayElementsToDisplay and GetStatusEffectsToDisplay
            // directly, which build new lists on each read. Index 0 is the Soulflame element and
            // the Poisoned effect.
            return "Your Abilities, " + this.GetGameplayElementsToDisplay()[0].PluralName + " and " + this.GetStatusEffectsToDisplay()[0].Name + " effects can Critically Strike (with chance equal to your Basic Attack Critical Strike Chance)";
        }
    }

    public override string Enhancement {
        get {
            return string.Format(base.Enhancement, this.GetGameplayElementsToDisplay()[0].PluralName, this.GetStatusEffectsToDisplay()[0].Name);
        }
    }

    public override TalentRarity Rarity {
        get {
            return TalentRarity.Legendary;
        }
    }

    protected override System.Collections.Generic.List<GameplayElement> GetGameplayElementsToDisplay() {
        return new System.Collections.Generic.List<GameplayElement> {
            new SoulflameGameplayElement()
        };
    }

    protected override System.Collections.Generic.List<StatusEffect> GetStatusEffectsToDisplay() {
        return new System.Collections.Generic.List<StatusEffect> {
            new PoisonedStatusEffect()
        };
    }

    protected override string GetLocalizedDescription() {
        return string.Format(base.GetLocalizedDescription(), this.GetGameplayElementsToDisplay()[0].PluralName, this.GetStatusEffectsToDisplay()[0].Name);
    }

    public override void Equip() {
        this.OnCriticalStrikeChanceUpdated();
        runManager.CharacterSheet.OnCriticalStrikeChanceUpdated.AddListener(new UnityEngine.Events.UnityAction(this.OnCriticalStrikeChanceUpdated));
    }

    private void OnCriticalStrikeChanceUpdated() {
        // Plain assignment overwrites whatever these three fields held, so a value written by any
        // other source is replaced on the next chance update. Values above 1 are copied unchanged.
        runManager.CharacterSheet.AbilityCriticalStrikeChance = runManager.CharacterSheet.CriticalStrikeChance;
        runManager.CharacterSheet.SoulflameCritChance = runManager.CharacterSheet.CriticalStrikeChance;
        runManager.CharacterSheet.PoisonedCritChance = runManager.CharacterSheet.CriticalStrikeChance;
    }
}
