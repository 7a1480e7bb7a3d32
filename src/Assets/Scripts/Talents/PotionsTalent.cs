/// <summary>
/// Defines a thrown-flask talent with no on-hit behaviour of its own. It only sets the prefab and
/// makes damage twice ability power, rounded, using the plain ratio when there is no run manager.
/// </summary>
public class PotionsTalent : ThrowingWeaponTalent
{
    public override string ReferenceName
    {
        get { return "Potions!"; }
    }
    public override string Description
    {
        get { return "Every " + timeBetweenThrows.ToString("#.#") + " seconds you throw a Flask in a random direction that deals " + damage.ToString() + " " + StringUtility.FormatTextToCalculation(ABILITY_POWER_RATIO.ToString() + " x Ability Power", true, false) + " damage"; }
    }
    public override TalentRarity Rarity
    {
        get { return TalentRarity.Rare; }
    }

    protected override string projectilePrefabReference
    {
        get { return "Flask"; }
    }
    protected override int damage
    {
        get
        {
            // E.g. a multiplier of 1.3 gives 2.6, rounded to 3; no minimum is applied, so a
            // multiplier of 0.2 gives 0.4, which rounds to 0.
            if (runManager != null) return UnityEngine.Mathf.RoundToInt(runManager.CharacterSheet.AbilityPowerMultiplier * ABILITY_POWER_RATIO);
            return UnityEngine.Mathf.RoundToInt(ABILITY_POWER_RATIO);
        }
    }

    private const int ABILITY_POWER_RATIO = 2;

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), timeBetweenThrows.ToString("#.#"), damage, ABILITY_POWER_RATIO);
    }
}
