/// <summary>
/// Legendary talent that lets Critical Strike chance exceed 1 and adds the part above 1 to the
/// critical hit damage multiplier, recomputed each time the chance changes.
/// </summary>
public class EdgeOfInfinityTalent : Talent {
    private float critDamageAdded;
    public override string ReferenceName {
        get {
            return "Edge of Infinity";
        }
    }

    public override string Description {
        get {
            return "You can increase your Critical Strike chance beyond 100%. Your Critical Strike damage is increased by your Critical Strike Chance";
        }
    }

    public override TalentRarity Rarity {
        get {
            return TalentRarity.Legendary;
        }
    }

    public override void Equip() {
        runManager.CharacterSheet.HasEdgeOfInfinity = true;
        // The chance is capped at 1 on equip, so the bonus starts at zero, which matches
        // critDamageAdded's default.
        if (runManager.CharacterSheet.CriticalStrikeChance > 1f) {
            runManager.CharacterSheet.CriticalStrikeChance = 1f;
        }
        runManager.CharacterSheet.OnCriticalStrikeChanceUpdated.AddListener(new UnityEngine.Events.UnityAction(this.OnCriticalStrikeChanceUpdated));
    }

    private void OnCriticalStrikeChanceUpdated() {
        // Taking off the previous bonus before adding the new one keeps only one bonus applied.
        // For example, a chance of 1.3 adds 0.3; a later chance of 1.5 takes off that 0.3 and adds
        // 0.5, for a net gain of 0.5.
        this.runManager.CharacterSheet.CriticalHitDamageMultiplier = this.runManager.CharacterSheet.CriticalHitDamageMultiplier - this.critDamageAdded;
        this.critDamageAdded = UnityEngine.Mathf.Max(0f, this.runManager.CharacterSheet.CriticalStrikeChance - 1f);
        this.runManager.CharacterSheet.CriticalHitDamageMultiplier = this.runManager.CharacterSheet.CriticalHitDamageMultiplier + this.critDamageAdded;
        this.runManager.OnEdgeOfInfinityGained.Invoke();
    }
}
