/*
 * An ultimate variant of the assault ability with a 15-second cooldown; when added, it sets the
 * character's maximum ability count to 5.
 */
using UnityEngine;

public class MasterAssassinAbility : AssaultAbility
{
    public override string ReferenceName { get { return "Master Assassin"; } }
    public override bool IsUltimateAbility => true;
    public override float BaseCooldown { get { return 15; } }

    public override void Add()
    {
        base.Add();

        runManager.CharacterSheet.MaximumAbilityCount = 5;
    }
}
