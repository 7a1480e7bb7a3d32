/// <summary>
/// Legendary talent that, when equipped, sets the character sheet's ExhaustionCooldownDecrease to
/// 0.06 and describes that effect through its first displayed gameplay element, an
/// ExhaustionGameplayElement.
/// </summary>
public class ClearMindTalent : Talent {
    private const float MOMENTUM_COOLDOWN = 0.06f;
    public override string ReferenceName {
        get {
            return "Clear Mind";
        }
    }

    public override string Description {
        get {
            // MOMENTUM_COOLDOWN of 0.06 times 100 gives the 6 shown as a percentage.
            return this.GameplayElementsToDisplay()[0].Name + " now reduces Ability Cooldowns by " + (MOMENTUM_COOLDOWN * 100f).ToString() + "% after each use";
        }
    }

    public override string Enhancement {
        get {
            return string.Format(base.Enhancement, this.GameplayElementsToDisplay()[0].Name);
        }
    }

    public override TalentRarity Rarity {
        get {
            return TalentRarity.Legendary;
        }
    }

    protected override System.Collections.Generic.List<GameplayElement> GetGameplayElementsToDisplay() {
        return new System.Collections.Generic.List<GameplayElement> {
            new ExhaustionGameplayElement()
        };
    }

    protected override string GetLocalizedDescription() {
        return string.Format(base.GetLocalizedDescription(), this.GameplayElementsToDisplay()[0].Name, 6f);
    }

    public override bool RequiresClassLevelUnlock {
        get {
            return true;
        }
    }

    public override void Equip() {
        // This assigns rather than adds, replacing any earlier value. This 0.06f literal and the
        // 6f in GetLocalizedDescription both equal MOMENTUM_COOLDOWN and have to change along with
        // it.
        runManager.CharacterSheet.ExhaustionCooldownDecrease = 0.06f;
    }
}
