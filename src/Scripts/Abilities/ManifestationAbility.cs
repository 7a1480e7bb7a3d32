/*
 * Directional ability that spawns a group of soulflames and, with upgrade B, temporarily doubles
 * orbital speed. The soulflame count comes from one property shared by the description, the
 * localized text and the cast. It combines a base of 4, upgrade A's extra 2, bonus soulflames and
 * the ability power multiplier. The speed boost is a single timed event: repeat uses while it runs
 * only restart its two-second timer, and its end handler subtracts the exact amount it added.
 */
using UnityEngine;

public class ManifestationAbility : DirectionalAbility
{
    public override string ReferenceName { get { return "Manifestation"; } }

    public override string Description
    {
        get
        {
            string description = "Create " + soulflamesToAdd.ToString() + " " + GameplayElementsToDisplay()[0].PluralName;
            // Upgrade lines are appended only while in game, when the character sheet's upgrade
            // flags are read.
            if(gameFlowManager.CurrentGameState == GameState.InGame)
            {
                if (runManager.CharacterSheet.HasAbilityUpgradeA)
                    description += "\n\n" + "<b>[" + UpgradeAName + "]</b> " + FATE_ADDITIONAL_SOULFLAMES.ToString() + " extra " + GameplayElementsToDisplay()[0].PluralName;
                if (runManager.CharacterSheet.HasAbilityUpgradeB)
                    description += "\n\n" + "<b>[" + UpgradeBName + "]</b> Double Speed for " + SOULFLAME_SPEED_DURATION.ToString() + "s after use";
            }

            return description;
        }
    }
    protected override string GetLocalizedDescription() => string.Format(base.GetLocalizedDescription(), soulflamesToAdd, GameplayElementsToDisplay()[0].PluralName);


    protected override string GetUpgradeAShortDescription() => string.Format(base.GetUpgradeAShortDescription(), FATE_ADDITIONAL_SOULFLAMES, GameplayElementsToDisplay()[0].PluralName);
    protected override string GetUpgradeBShortDescription() => string.Format(base.GetUpgradeBShortDescription(), SOULFLAME_SPEED_DURATION);

    private const int BASE_SOULFAME_COUNT = 4;
    private const int FATE_ADDITIONAL_SOULFLAMES = 2;

    public override int BaseCost { get { return 0; } }
    public override float BaseCooldown { get { return 15; } }
    protected override System.Collections.Generic.List<GameplayElement> GetGameplayElementsToDisplay()
    {
        System.Collections.Generic.List<GameplayElement> gameplayElements = new System.Collections.Generic.List<GameplayElement>();
        gameplayElements.Add(new SoulflameGameplayElement());
        return gameplayElements;
    }

    public override string UpgradeADescription =>
        string.Format(base.UpgradeADescription, FATE_ADDITIONAL_SOULFLAMES, GameplayElementsToDisplay()[0].PluralName);

    public override string UpgradeBDescription =>
        string.Format(base.UpgradeBDescription, GameplayElementsToDisplay()[0].PluralName, SOULFLAME_SPEED_DURATION);

    const float SOULFLAME_ADDITIONAL_SPEED = 1;
    const float SOULFLAME_SPEED_DURATION = 2;

    float orbitalSpeedIncrease;
    TimedEvent orbitalSpeedIncreaseTimedEvent;

    /// <summary>
    /// Example: with upgrade A, 1 bonus soulflame and a multiplier of 1.5, (4 + 2 + 1) × 1.5 =
    /// 10.5. Mathf.RoundToInt rounds that to 10 (ties go to even), and the result is then clamped
    /// to at most 100. Without a run manager, only the base 4 is returned.
    /// </summary>
    private int soulflamesToAdd
    {
        get
        {
            int soulflamesToAdd = BASE_SOULFAME_COUNT;
            if (runManager != null)
            {
                if (runManager.CharacterSheet.HasAbilityUpgradeA)
                    soulflamesToAdd += FATE_ADDITIONAL_SOULFLAMES;

                soulflamesToAdd += runManager.CharacterSheet.BonusSoulflames;

                soulflamesToAdd = Mathf.RoundToInt(soulflamesToAdd * runManager.CharacterSheet.AbilityPowerMultiplier);
                soulflamesToAdd = Mathf.Min(100, soulflamesToAdd);
            }

            return soulflamesToAdd;
        }
    }

    public override bool HasMomentum => true;

    protected override void OnUsed(Direction direction)
    {
        NinjaClass.CreateSoulflameGroup(soulflamesToAdd, direction, false);

        if (runManager.CharacterSheet.HasAbilityUpgradeB)
        {
            // A live event means the boost is already applied, so restarting the timer avoids
            // stacking a second increase.
            if (orbitalSpeedIncreaseTimedEvent != null)
            {
                orbitalSpeedIncreaseTimedEvent.ResetDuration(SOULFLAME_SPEED_DURATION);
            }
            else
            {
                // SOULFLAME_ADDITIONAL_SPEED is 1, so the increase equals the current speed and
                // doubles it. For example, 3 becomes 6, with 3 stored for removal.
                orbitalSpeedIncrease = (runManager.CharacterSheet.OrbitalSpeed * SOULFLAME_ADDITIONAL_SPEED);
                runManager.CharacterSheet.OrbitalSpeed += orbitalSpeedIncrease;
                orbitalSpeedIncreaseTimedEvent = gameEventsManager.AddTimedEvent(SOULFLAME_SPEED_DURATION);
                // Subtracts the stored amount rather than halving the speed, so other speed
                // changes made meanwhile survive. It then clears the event so the next use starts
                // a fresh boost.
                orbitalSpeedIncreaseTimedEvent.OnTimedEventEnded.AddListener((timed_event) =>
                {
                    runManager.CharacterSheet.OrbitalSpeed -= orbitalSpeedIncrease;
                    orbitalSpeedIncrease = 0;
                    orbitalSpeedIncreaseTimedEvent = null;
                });
            }
        }
    }
}
