/*
 * Using the ability spawns two ghost pistols in the chosen direction and raises the character's
 * orbital speed until the night completes. The speed actually granted is summed in
 * orbitalSpeedAdded. The night-complete listener is registered once, on the first use that adds
 * speed. It is removed after the whole sum has been subtracted and the counter reset.
 */
using UnityEngine;
using UnityEngine.Events;

public class LunarSpiralAbility : DirectionalAbility
{
    private const int GHOST_PISTOLS_TO_ADD = 2;

    private const float ORBITAL_SPEED_TO_ADD = 0.25f;

    public override string ReferenceName => "Lunar Spiral";

    public override string Description => GetLocalizedDescription();

    public override int BaseCost => 8;
    public override float BaseCooldown => 12f;

    private float orbitalSpeedAdded;

    protected override System.Collections.Generic.List<GameplayElement> GetGameplayElementsToDisplay()
    {
        var list = new System.Collections.Generic.List<GameplayElement>();
        list.Add(new GhostPistolGameplayElement());
        return list;
    }
    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), GHOST_PISTOLS_TO_ADD, ORBITAL_SPEED_TO_ADD * 100);
    }

    protected override void OnUsed(Direction direction)
    {
        BanditClass.CreateGhostPistolGroup(GHOST_PISTOLS_TO_ADD, direction);
        var addedOrbitalSpeed = runManager.CharacterSheet.AddOrbitalSpeed(ORBITAL_SPEED_TO_ADD);
        // A zero sum means no listener is registered yet, which prevents a double subscription.
        // The value AddOrbitalSpeed returns is tracked, rather than the constant, so only what was
        // granted is removed later.
        if(orbitalSpeedAdded == 0 && addedOrbitalSpeed > 0)
        {
            levelManager.OnNightComplete.AddListener(OnDayComplete);
        }
        orbitalSpeedAdded += addedOrbitalSpeed;
    }

    private void OnDayComplete()
    {
        runManager.CharacterSheet.OrbitalSpeed -= orbitalSpeedAdded;
        orbitalSpeedAdded = 0;
        levelManager.OnNightComplete.RemoveListener(OnDayComplete);
    }
}
