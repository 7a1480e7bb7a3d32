/// <summary>
/// Legendary talent whose Equip only sets HasLuminosity on the character sheet. The rest of the
/// class builds its texts from two displayed gameplay elements.
/// </summary>
public class LuminosityTalent : Talent {
    public override string ReferenceName {
        get {
            return "Luminosity";
        }
    }

    public override string Description {
        get {
            return "Your " + this.GameplayElementsToDisplay()[0].PluralName + " also enhance all Ability Projectiles and " + this.GameplayElementsToDisplay()[1].PluralName + " that pass through them";
        }
    }

    public override string Enhancement {
        get {
            return string.Format(base.Enhancement, this.GameplayElementsToDisplay()[0].PluralName, this.GameplayElementsToDisplay()[1].PluralName);
        }
    }

    public override TalentRarity Rarity {
        get {
            return TalentRarity.Legendary;
        }
    }

    protected override string GetLocalizedDescription() {
        return string.Format(base.GetLocalizedDescription(), this.GameplayElementsToDisplay()[0].PluralName, this.GameplayElementsToDisplay()[1].PluralName);
    }

    /// <summary>
    /// Index 0 is the Prism element and index 1 the Soulflame element. Every text reads the names
    /// by these indices, so reordering this list swaps them.
    /// </summary>
    protected override System.Collections.Generic.List<GameplayElement> GetGameplayElementsToDisplay() {
        return new System.Collections.Generic.List<GameplayElement> {
            new PrismGameplayElement(),
            new SoulflameGameplayElement()
        };
    }

    public override void Equip() {
        // This sets the flag without adding any listener, so the effect lies entirely with code
        // that reads HasLuminosity.
        runManager.CharacterSheet.HasLuminosity = true;
    }
}
