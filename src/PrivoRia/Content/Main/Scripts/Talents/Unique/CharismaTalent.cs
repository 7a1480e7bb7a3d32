/*
 * Gives the run a singing lute companion and a second quest. Equip sets the character sheet's
 * companion and second-quest flags, attaches an animator to the companion parent, raises trophies
 * per quest by two, and subscribes to quest completion. From then on, every completed quest procs
 * the talent, which grants exactly the experience needed for the next level.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class CharismaTalent : Talent
{
    private const int EXTRA_TROPHIES_PER_QUEST = 2;
    private const int LEVEL_UPS_PER_QUEST = 1;
    private EnvironmentManager environmentManager;
    private Animator singingLuteAnimator;
    public override string ReferenceName
    {
        get
        {
            return "Singing Lute";
        }
    }

    public override string Description
    {
        get
        {
            return "Gain a singing Lute that gives you second Quest. Completing a Quest grants " + EXTRA_TROPHIES_PER_QUEST +" additional Trophies and you Level Up";
        }
    }

    protected override string GetLocalizedDescription()
    {
        // The localized template receives only the trophy bonus, as {0}. The level-up count is not
        // passed in, so the template must state it as fixed text.
        return string.Format(base.GetLocalizedDescription(), EXTRA_TROPHIES_PER_QUEST);
    }

    public override TalentRarity Rarity
    {
        get
        {
            return TalentRarity.Mythic;
        }
    }

    public override void Equip()
    {
        environmentManager = Manager.Get<EnvironmentManager>();
        runManager.CharacterSheet.HasCompanion = true;
        runManager.CharacterSheet.HasSecondQuest = true;

        singingLuteAnimator = environmentManager.CompanionParent.gameObject.AddComponent<Animator>();
        singingLuteAnimator.runtimeAnimatorController = resourcesManager.GetAnimatorOverrideController("SingingLute");

        runManager.CharacterSheet.TrophiesPerQuest += EXTRA_TROPHIES_PER_QUEST;

        // Each call to Equip adds another listener, and each listener procs once per completed
        // quest, so Equip is expected to run only once per run.
        runManager.OnQuestComplete.AddListener(new UnityAction<Quest>(OnQuestComplete));
    }

    private void OnQuestComplete(Quest quest)
    {
        ProcTalent();
    }

    public override void ProcTalent()
    {
        base.ProcTalent();

        for (int i = 0; i < LEVEL_UPS_PER_QUEST; i++)
        {
            // Passing the full amount needed for the next level makes each pass through the loop
            // one level-up. With LEVEL_UPS_PER_QUEST at 1, the loop runs once per quest.
            runManager.GainExperience(runManager.ExperienceForNextLevelUp, true);
        }
        
    }
}
