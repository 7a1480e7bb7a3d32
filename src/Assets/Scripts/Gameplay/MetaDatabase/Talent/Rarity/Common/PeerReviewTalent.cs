/*
 * Levels the player up when the parity of their level matches a parity chosen at random during
 * setup. InitialiseForGameState flips a coin for odd or even. Equip compares the current level
 * against it once and, on a match, procs when a timed event ends. ProcTalent grants a full level
 * of experience levelsToGive times, a count the character sheet can raise.
 */
using UnityEngine;

public class PeerReviewTalent : Talent
{
    private bool requirementIsOdd = false;

    public override string ReferenceName => "Peer Review";
    public override string Description
    {
        get
        {
            string description = "If your current Level is ";

            if (requirementIsOdd)
            {
                description += "odd (e.g. 1, 3, 5..)";
            }
            else
            {
                description += "even (e.g. 2, 4, 6..)";
            }

            description += " then Level Up";

            if (levelsToGive > 1)
            {
                description += " " + levelsToGive.ToString() + " times";
            }

            description += StringUtility.FormatTextToReferenceStyle("Current Level: " + runManager.Level.ToString());

            return description;
        }
    }

    protected override string GetLocalizedDescription()
    {
        string description = base.GetLocalizedDescription();

        // The base localized text is the odd variant, and the even case swaps in its own key. Both
        // take levelsToGive as their only format argument.
        if (!requirementIsOdd)
        {
            description = Manager.Get<LocalizationManager>().GetLocalizedValue("Talent-PeerReview-DescriptionEven");
        }

        return string.Format(description, levelsToGive);
    }

    public override TalentRarity Rarity => TalentRarity.Common;
    /// <summary>
    /// Read live, so a Golden Stamp bonus of 4 that is still present at proc time makes this 1 + 4
    /// = 5.
    /// </summary>
    private int levelsToGive => 1 + runManager.CharacterSheet.AdditionalPeerReviewLevelUps;

    protected override void InitialiseForGameState(GameState game_state)
    {
        base.InitialiseForGameState(game_state);
        requirementIsOdd = Random.value > 0.5f;
    }

    public override void Equip()
    {
        // Example: with requirementIsOdd false the remainder is 0, so level 4 matches (4 % 2 == 0)
        // and level 5 does not. Parity is checked only here, at equip time, not again later.
        int remainder = requirementIsOdd ? 1 : 0;

        if (runManager.Level % 2 == remainder)
        {
            TimedEvent timed_event = qn.AddTimedEvent(0.25f);

            timed_event.OnTimedEventEnded.AddListener((TimedEvent timed_event) =>
            {
                ProcTalent();
            });
        }
    }

    public override void ProcTalent()
    {
        base.ProcTalent();

        for (int i = 0; i < levelsToGive; i++)
        {
            runManager.GainExperience(runManager.ExperienceForNextLevelUp, true);
        }
    }
}
