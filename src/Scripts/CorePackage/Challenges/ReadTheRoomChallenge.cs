/*
 * Defines an Alchemist challenge centred on rune and sigil talents. Rune damage and rare-talent
 * chance rise and the sigil requirement ratio drops by 0.5, while ability damage is overridden to
 * 1. Loadout setup changes the character sheet, replaces the rare pool with six talents and adds
 * two epics. Run setup arms a hook that fires only on the first learned talent.
 */
using Febucci.UI;
using System.Collections.Generic;

public class ReadTheRoomChallenge : ChallengeData
{
    public override string ClassReference { get { return "AlchemistClass"; } }
    public override string IconReference { get { return "UnknownSigil"; } }
    public override string SkinReference { get { return typeof(LibrarianSkin).ToString(); } }

    public override int MasteryCompletionRequirement { get { return 25; } }

    private const float RUNE_DAMAGE_INCREASE = 3f;
    private const float RARE_TALENT_PROBABILITY_INCREASE = 0.5f;
    private const int ABILITTY_DAMAGE_OVERRIDE = 1;
    private const float SIGIL_TALENT_REQUIREMENT_REDUCTION = 0.5f;

    protected override List<string> GetPositiveLines()
    {
        List<string> lines = base.GetPositiveLines();

        // Ratios become percentages in the text: 0.5 shows as 50 and the rune bonus of 3 as 300.
        lines[0] = string.Format(lines[0], RARE_TALENT_PROBABILITY_INCREASE * 100);
        lines[1] = string.Format(lines[1], RUNE_DAMAGE_INCREASE * 100);

        return lines;
    }

    protected override List<string> GetNegativeLines()
    {
        List<string> lines = base.GetNegativeLines();

        // The damage override of 1 is multiplied the same way, so the text receives 100.
        lines[0] = string.Format(lines[0], ABILITTY_DAMAGE_OVERRIDE * 100);

        return lines;
    }

    public override List<Ability> AddedAbilities
    {
        get
        {
            List<Ability> added_abilities = new List<Ability>();
            added_abilities.Add(new PotionWaveAbility());
            return added_abilities;
        }
    }

    public override void ApplyLoadoutSettings()
    {
        base.ApplyLoadoutSettings();

        runManager.CharacterSheet.BonusRuneDamageRatio += RUNE_DAMAGE_INCREASE;
        runManager.CharacterSheet.AbilityDamageOverride = ABILITTY_DAMAGE_OVERRIDE;
        // Subtracted from the existing ratio, so a ratio of 1 would become 0.5.
        runManager.CharacterSheet.SigilRequirementRatio -= SIGIL_TALENT_REQUIREMENT_REDUCTION;
        runManager.CharacterSheet.RareTalentProbabilityModifier += RARE_TALENT_PROBABILITY_INCREASE;

        PlayerClassRunData run_data = runManager.CharacterClass.RunData;
        List<System.Type> rare_talents = new List<System.Type>();
        rare_talents.Add(typeof(InfernalSigilTalent));
        rare_talents.Add(typeof(GlacialSigilTalent));
        rare_talents.Add(typeof(CorruptedSigilTalent));
        rare_talents.Add(typeof(ComprehensionTalent));
        rare_talents.Add(typeof(SpookySigilTalent));
        rare_talents.Add(typeof(SignitureDishTalent));
        // Assigns a new list, discarding the rare types set up by the base run data; the epic list
        // is appended to instead.
        run_data.RareTypes = rare_talents;

        runManager.CharacterClass.RunData.EpicTypes.Add(typeof(RefreshingSigilTalent));
        runManager.CharacterClass.RunData.EpicTypes.Add(typeof(UnknownSigilTalent));

    }

    public override void ApplyRunSettings()
    {
        base.ApplyRunSettings();

        talentManager.OnTalentLearnt.AddListener(OnTalentLearnt);
    }

    private void OnTalentLearnt(Talent talent)
    {
        // Sets Mageleaf as the starting ability's second ingredient on the first learned talent,
        // then unsubscribes.
        runManager.CharacterSheet.Abilities[0].SecondIngredient = HerbType.Mageleaf;

        talentManager.OnTalentLearnt.RemoveListener(OnTalentLearnt);
    }
}
