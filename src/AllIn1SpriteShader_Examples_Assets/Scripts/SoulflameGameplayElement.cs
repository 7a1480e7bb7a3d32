/// <summary>
/// Gameplay element with grey names and the "Soulflame" attack tag. Its talent description shows
/// the sheet's SoulflameDuration and OrbitalDamage, or 3 and 2 outside a run. The ability
/// description reuses that same text.
/// </summary>
public class SoulflameGameplayElement : GameplayElement
{
	public const string ATTACK_TAG = "Soulflame";
	public override string Name => "<color=#969696>" + base.Name + "</color>";

	public override string PluralName => "<color=#969696>" + base.PluralName + "</color>";
    public override string AbilityDescription => TalentObjectDescription;
    public override string TalentObjectDescription
    {
        get
        {
            float duration = 0f;

            if (runManager == null)
                duration = 3f;
            else
                duration = runManager.CharacterSheet.SoulflameDuration;

            int damage = 0;

            if (runManager == null)
                damage = 2;
            else
                damage = runManager.CharacterSheet.OrbitalDamage;

            // Fills {0} with the duration and {1} with the damage.
            return string.Format(base.TalentObjectDescription, duration, damage);
        }
    }

    public override string AttackTag => ATTACK_TAG;
}
