/*
 * Base for class relics: holds the owning PlayerClass and a slot index, derives localisation and
 * icon keys from the type name, and answers unlock, gold-star and enabled checks from the class's
 * saved data. Initialise must run first, as it sets the ResourcesManager used by GetIcon and the
 * class used by the checks. InitialiseForCombatAndApply then fetches run managers, subscribes
 * OnNightComplete to the level's night-complete event and calls Apply once; subclasses put one-off
 * effects in Apply and per-night effects in OnNightComplete.
 */
using UnityEngine;

public abstract class Relic
{
    /// <summary>
    /// Waves that must be survived with a relic to earn its gold star.
    /// </summary>
    private const int GOLD_STAR_REQUIREMENT = 25;

    public PlayerClass PlayerClass;

    protected RunManager runManager;
    protected LevelManager levelManager;
    protected ResourcesManager resourcesManager;
    protected WavesModeManager wavesModeManager;

    /// <summary>
    /// Slot in the class data's per-relic arrays; a negative value means the relic has no slot.
    /// </summary>
    private int index;

    public abstract string NegativeDescription { get; }
    public abstract int WaveSurvivalRequirement { get; }
    public abstract TalentRarity Rarity { get; }

    /// <summary>
    /// Type name without "Relic", e.g. RareWizardRelic gives RareWizard and the name key
    /// Relic-RareWizard-Name.
    /// </summary>
    protected string LocalizationReference => GetType().Name.Replace("Relic", "");
    public string Name => Manager.Get<LocalizationManager>().GetLocalizedValue("Relic-" + LocalizationReference + "-Name");
    public virtual string PositiveDescription => Manager.Get<LocalizationManager>().GetLocalizedValue("Relic-" + LocalizationReference + "-Upside");
    protected string IconReference => GetType().Name.Replace("Relic", "");

    public Sprite GetIcon()
    {
        if(!GetIsUnlocked())
        {
            return resourcesManager.GetRelicIcon("Locked");
        }

        return resourcesManager.GetRelicIcon(IconReference);
    }

    /// <summary>
    /// Unlocked once the class's best wave count reaches the requirement, e.g. 10 for rare relics.
    /// </summary>
    public bool GetIsUnlocked() => PlayerClass.ClassData.MostWavesSurvived >= WaveSurvivalRequirement;

    /// <summary>
    /// With a negative index both this and GetIsEnabled return false without touching the arrays.
    /// </summary>
    public bool GetIsGoldStarred()
    {
        if(index < 0)
        {
            return false;
        }
        return PlayerClass.ClassData.MostWavesSurvivedWithRelic[index] >= GOLD_STAR_REQUIREMENT;
    }

    public bool GetIsEnabled()
    {
        if(index < 0)
        {
            return false;
        }
        return PlayerClass.ClassData.RelicsEnabled[index];
    }

    public virtual void Initialise(PlayerClass player_class, int _index)
    {
        resourcesManager = Manager.Get<ResourcesManager>();
        this.PlayerClass = player_class;
        index = _index;
    }

    /// <summary>
    /// All four managers are set before Apply because subclass Apply methods use them immediately,
    /// e.g. RareRelic uses wavesModeManager.
    /// </summary>
    public void InitialiseForCombatAndApply()
    {
        runManager = Manager.Get<RunManager>();
        levelManager = Manager.Get<LevelManager>();
        levelManager.OnNightComplete.AddListener(OnNightComplete);

        wavesModeManager = Manager.Get<WavesModeManager>();

        Apply();
    }

    protected virtual void Apply() { }

    protected virtual void OnNightComplete() { }

    
    /// <summary>
    /// Maps rarity to the shared Talent tint colours; a rarity without a case gets the common tint.
    /// </summary>
    public static Color GetColorForRelic(Relic relic)
    {
        switch(relic.Rarity)
        {
            case TalentRarity.Common:
                return Talent.CommonTintColor;

            case TalentRarity.Rare:
                return Talent.RareTintColor;

            case TalentRarity.Epic:
                return Talent.EpicTintColor;
            
            case TalentRarity.Legendary:
                return Talent.LegendaryTintColor;
            
            case TalentRarity.Mythic:
                return Talent.MythicTintColor;
        }

        return Talent.CommonTintColor;
    }
}
