/*
 * When applied, adds 0.25 to character size, shown as 25 in the description, besides the rare
 * relic effects.
 */
using UnityEngine.Events;

public class RareWarriorRelic : RareRelic
{
    private const float SIZE_INCREASE = 0.25f;

    public override string PositiveDescription => string.Format(base.PositiveDescription, SIZE_INCREASE * 100f);

    protected override void Apply()
    {
        base.Apply();
        runManager.CharacterSheet.CharacterSize += SIZE_INCREASE;
    }
}
