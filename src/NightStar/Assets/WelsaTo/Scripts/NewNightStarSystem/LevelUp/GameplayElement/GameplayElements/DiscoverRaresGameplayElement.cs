/*
 * Talent package element that blanks its name, plural and ability text. It shows only the
 * gray-wrapped talent description from its own localization keys.
 */
using UnityEngine;

public class DiscoverRaresGameplayElement : GameplayElement
{
    public override string Name => "";

    public override string PluralName => "";

    public override string AbilityDescription => "";

    public override string TalentObjectDescription => "<color=#969696>" + base.TalentObjectDescription + "</color>";

    public override string AttackTag => "TalentPackage";
}
