/*
 * Provides the shared base for player abilities. It covers localized names and descriptions,
 * herb-ingredient modifiers, cost, cooldown, damage and charge values, and the activation
 * sequence. Outside play, the derived values fall back to the raw base numbers. Once the game
 * state becomes InGame, the constructor's listener runs InitialiseForMission, which fetches the
 * run managers, hooks the per-tick cooldown adjustment and the post-day reset, and fills charges.
 * Activate stamps the cooldown clock, pays resource and a charge, runs Cast (possibly twice), then
 * raises run events. DirectionalAbility picks an input direction before handing off to OnUsed.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Event that carries the ability that fired; OnAbilityProcced uses this type.
/// </summary>
public class AbilityEvent : UnityEvent<Ability> { }
public class AbilityTalentEvent : UnityEvent<Ability, Talent> { }

public abstract class Ability
{
    /// <summary>
    /// Ceiling applied in EffectiveMaxCharges after every addition, so a base of 990 with 20 bonus
    /// charges yields 999.
    /// </summary>
    private const int ABSOLUITE_MAXIMUM_ABILITY_CHARGES = 999;

    public abstract string ReferenceName { get; }

    public abstract string Description { get; }

    public abstract int BaseCost { get; }

    public abstract float BaseCooldown { get; }

    /// <summary>
    /// When true, EffectiveMaxCharges goes on to apply its modifiers even to a negative (unlimited)
    /// base, e.g. base -1 with BonusAbilityCharges 3 and no other modifiers yields 2 real charges.
    /// </summary>
    public bool ForceUseCharges = false;

    /// <summary>
    /// Because adding tags multiple times could cause extreme cost problems, we need to cache it when such a thing will be an issue.
    /// </summary>
    private List<StatusEffect> cachedStatusEffects;
    /// <summary>
    /// Built by GameplayElementsToDisplay and cleared only by ResetCooldownAndCharges; ingredient
    /// setters do not clear it.
    /// </summary>
    private List<GameplayElement> cachedGameplayElements;
    /// <summary>
    /// Filled once by UpgradeAStatusEffectsToDisplay; nothing in this class clears it.
    /// </summary>
    private List<StatusEffect> cachedUpgradeAStatusEffects;
    /// <summary>
    /// Filled once by UpgradeBStatusEffectsToDisplay; nothing in this class clears it.
    /// </summary>
    private List<StatusEffect> cachedUpgradeBStatusEffects;
    /// <summary>
    /// Cleared by every ingredient setter and by ResetCooldownAndCharges, because the tag list
    /// embeds ingredient names.
    /// </summary>
    private List<string> cachedAbilityTagsToAdd;

    /// <summary>
    /// The ability's actual effect; Use calls it once per activation and may schedule a second call
    /// for a Mageleaf third ingredient.
    /// </summary>
    protected abstract void Cast();

    /// <summary>
    /// Indicates that the ability will go off once before being able to be used again.
    /// </summary>
    public virtual bool HasCastTime => true;

    /// <summary>
    /// Ability is able to be purchased multiple times.
    /// </summary>
    public virtual bool CanHaveMultipleCopies => false;

    public virtual float CastTime => 0.1f;

    /// <summary>
    /// Ultimates are exempt from NonUltimateAbilityCooldownOverride in Cooldown.
    /// </summary>
    public virtual bool IsUltimateAbility => false;

    /// <summary>
    /// Subtracted in EffectiveCost after the ratio and the on-cooldown doubling, before the
    /// minimum-cost floor.
    /// </summary>
    public int CostReduction = 0;

    /// <summary>
    /// Added to BaseCooldown before the cooldown ratio is applied, so a positive value lengthens
    /// the cooldown.
    /// </summary>
    public float FlatCooldownModifier = 0f;

    /// <summary>
    /// This value is specific to the ability, because it may be relative to its actual max charges
    /// Example - pickup max charges are disabled by default, but if the player has a trap charge boost,
    /// this value becomes 2.
    /// </summary>
    public int AbilitySpecificChargesAddition;

    /// <summary>
    /// The runtime class name, e.g. "InfestationAbility".
    /// </summary>
    public string ID => GetType().Name;

    /// <summary>
    /// The localization key for this ability. Replaces 'Ability' for abilities just cause like, why dude...
    /// </summary>
    protected string LocalizationReference => GetType().Name.Replace("Ability", "");


    /// <summary>
    /// Wraps the localized name first in the third ingredient's prefix template and then in the
    /// fourth's suffix template; each template receives the text built so far through its {0}
    /// placeholder.
    /// </summary>
    public string DisplayName
    {
        get
        {
            LocalizationManager locMan = Manager.Get<LocalizationManager>();
            string name_to_return = GetLocalizedName();
            // HerbType.Length serves as the "no ingredient" value throughout, matching the field
            // defaults.
            if (ThirdIngredient != HerbType.Length)
            {
                // We want to get a recipe prefix such as "{0} Ignis"
                name_to_return = string.Format(locMan.GetLocalizedValue($"Ability-Name-{ThirdIngredient}Prefix"), name_to_return);
            }

            // Runs after the prefix step, so with both set the suffix template wraps the
            // already-prefixed name.
            if (FourthIngredient != HerbType.Length)
            {
                // We want to get a recipe suffix such as "{0} Ignis"
                name_to_return = string.Format(locMan.GetLocalizedValue($"Ability-Name-{FourthIngredient}Suffix"), name_to_return);
            }

            return name_to_return;
        }
    }

    protected virtual string GetLocalizedName()
    {
        // The key is built from the class name with "Ability" removed, e.g.
        // "Ability-Infestation-Name".
        return Manager.Get<LocalizationManager>().GetLocalizedValue($"Ability-{LocalizationReference}-Name");
    }

    /// <summary>
    /// Always reads the English entry regardless of the current language, unlike UpgradeAName.
    /// </summary>
    public virtual string UpgradeAReferenceName => Manager.Get<LocalizationManager>().GetLocalizedValue($"Ability-{LocalizationReference}-UpgradeA-Name", Language.EN);

    public virtual string UpgradeBReferenceName => Manager.Get<LocalizationManager>().GetLocalizedValue($"Ability-{LocalizationReference}-UpgradeB-Name", Language.EN);

    public virtual string UpgradeAName => Manager.Get<LocalizationManager>().GetLocalizedValue($"Ability-{LocalizationReference}-UpgradeA-Name");

    public virtual string UpgradeBName => Manager.Get<LocalizationManager>().GetLocalizedValue($"Ability-{LocalizationReference}-UpgradeB-Name");



    /// <summary>
    /// In English this returns the Description property, with Night swapped for Wave in Waves mode;
    /// in any other language the result is replaced entirely by GetLocalizedDescription, so the
    /// Waves swap never applies there.
    /// </summary>
    public string GetDisplayDescription()
    {
        LocalizationManager locMan = Manager.Get<LocalizationManager>();

        var description = Description;

        if (SaveManager.GetPreviouslySelectedGameMode() == GameMode.Waves)
        {
            // A plain case-sensitive substring swap: "night" is untouched and "Nightfall" becomes
            // "Wavefall".
            description = description.Replace("Night", "Wave");
        }

        if (locMan.GetLanguage() != Language.EN)
        {
            description = GetLocalizedDescription();
        }

        return description;
    }

    /// <summary>
    /// Defaults to false, so GetLocalizedDescription adds no prefix unless a subclass overrides
    /// this.
    /// </summary>
    protected virtual bool PrefixActive()
    {
        return false;
    }

    protected virtual bool SuffixActive()
    {
        return false;
    }

    /// <summary>
    /// Assembles the localized text in a fixed order: prefix, description, suffix, reference block,
    /// then the upgrade A and B blurbs. Each optional part contributes an empty string when absent.
    /// </summary>
    protected virtual string GetLocalizedDescription()
    {
        var ability_description = Manager.Get<LocalizationManager>().GetLocalizedValue($"Ability-{LocalizationReference}-Description");

        string prefix = "";
        string suffix = "";

        if (PrefixActive())
        {
            prefix = GetPrefix();
        }
        if (SuffixActive())
        {
            suffix = GetSuffix();
        } 

        return prefix + ability_description + suffix + GetLocalizedReference() + GetUpgradeAShortDescription() + GetUpgradeBShortDescription();
    }

    protected virtual string GetPrefix()
    {
        return Manager.Get<LocalizationManager>().GetLocalizedValue($"Ability-{LocalizationReference}-DescriptionPrefix");
    }

    /// <summary>
    /// Returns nothing unless a run exists, the character sheet has upgrade A and a
    /// short-description entry exists. Otherwise it returns a blank line, the bold bracketed
    /// upgrade name and the localized text.
    /// </summary>
    protected virtual string GetUpgradeAShortDescription()
    {
        // runManager stays null until the first InGame state, e.g. when the description is read
        // from a menu.
        if (runManager == null || !runManager.CharacterSheet.HasAbilityUpgradeA)
        {
            return "";
        }

        LocalizationManager locMan = Manager.Get<LocalizationManager>();
        var upgrade_short_desription_key = $"Ability-{LocalizationReference}-UpgradeA-ShortDescription";

        // Checked first so a missing entry adds nothing to the description instead of whatever
        // GetLocalizedValue returns for it.
        if (!locMan.HasLocalizedEntry(upgrade_short_desription_key))
        {
            return "";
        }

        return $"\n\n<b>[{UpgradeAName}]</b>" + locMan.GetLocalizedValue(upgrade_short_desription_key);
    }

    /// <summary>
    /// Mirrors GetUpgradeAShortDescription, but uses the upgrade B flag and key.
    /// </summary>
    protected virtual string GetUpgradeBShortDescription()
    {
        if (runManager == null || !runManager.CharacterSheet.HasAbilityUpgradeB)
        {
            return "";
        }

        LocalizationManager locMan = Manager.Get<LocalizationManager>();
        var upgrade_short_desription_key = $"Ability-{LocalizationReference}-UpgradeB-ShortDescription";

        if (!locMan.HasLocalizedEntry(upgrade_short_desription_key))
        {
            return "";
        }

        return $"\n\n<b>[{UpgradeBName}]</b>" + locMan.GetLocalizedValue(upgrade_short_desription_key);
    }

    protected virtual string GetSuffix()
    {
        return Manager.Get<LocalizationManager>().GetLocalizedValue($"Ability-{LocalizationReference}-DescriptionSuffix");
    }

    /// <summary>
    /// Optional block that is empty when no reference entry exists; otherwise the localized text is
    /// styled through StringUtility.
    /// </summary>
    protected virtual string GetLocalizedReference()
    {
        LocalizationManager locMan = Manager.Get<LocalizationManager>();
        var reference_key = $"Ability-{LocalizationReference}-Reference";
        if (!locMan.HasLocalizedEntry(reference_key))
        {
            return "";
        }

        return StringUtility.FormatTextToReferenceStyle(locMan.GetLocalizedValue(reference_key));
    }


    public virtual string UpgradeADescription => Manager.Get<LocalizationManager>().GetLocalizedValue($"Ability-{LocalizationReference}-UpgradeA-Description");

    public virtual string UpgradeBDescription => Manager.Get<LocalizationManager>().GetLocalizedValue($"Ability-{LocalizationReference}-UpgradeB-Description");

    /// <summary>
    /// Length means the slot holds no ingredient.
    /// </summary>
    private HerbType firstIngredient = HerbType.Length;
    /// <summary>
    /// The setter clears only the tag cache; the gameplay-element cache keeps its contents until
    /// ResetCooldownAndCharges.
    /// </summary>
    public HerbType FirstIngredient
    {
        get => firstIngredient;
        set
        {
            cachedAbilityTagsToAdd = null;
            firstIngredient = value;
        }
    }

    private HerbType secondIngredient = HerbType.Length;
    public HerbType SecondIngredient
    {
        get => secondIngredient;
        set
        {
            cachedAbilityTagsToAdd = null;
            secondIngredient = value;
        }
    }

    private HerbType thirdIngredient = HerbType.Length;
    public HerbType ThirdIngredient
    {
        get => thirdIngredient;
        set
        {
            cachedAbilityTagsToAdd = null;
            thirdIngredient = value;
        }
    }

    private HerbType fourthIngredient = HerbType.Length;
    public HerbType FourthIngredient
    {
        get => fourthIngredient;
        set
        {
            cachedAbilityTagsToAdd = null;
            fourthIngredient = value;
        }
    }

    /// <summary>
    /// Maps the four potion subclasses to a fixed herb and every other ability to Length. It does
    /// not read the FirstIngredient field.
    /// </summary>
    public HerbType GetFirstHerbType()
    {
        if (this is PotionBoltAbility)
        {
            return HerbType.Mageleaf;
        }
        else if (this is PotionWaveAbility)
        {
            return HerbType.Bubblebloom;
        }
        else if (this is PotionLanceAbility)
        {
            return HerbType.Bloodthistle;
        }
        else if (this is PotionNovaAbility)
        {
            return HerbType.Cinderoot;
        }
        else
        {
            return HerbType.Length;
        }
    }

    /// <summary>
    /// Lists the filled slots in slot order and drops empty ones, so First Mageleaf plus Fourth
    /// Cinderoot gives [Mageleaf, Cinderoot] and the slot positions are lost.
    /// </summary>
    public List<HerbType> GetRecipe()
    {
        List<HerbType> list = new List<HerbType>();
        if (FirstIngredient != HerbType.Length)
        {
            list.Add(FirstIngredient);
        }
        if (SecondIngredient != HerbType.Length)
        {
            list.Add(SecondIngredient);
        }
        if (ThirdIngredient != HerbType.Length)
        {
            list.Add(ThirdIngredient);
        }
        if (FourthIngredient != HerbType.Length)
        {
            list.Add(FourthIngredient);
        }
        return list;
    }

    /// <summary>
    /// The base amount of times this ability can be used before it is removed.
    /// </summary>
    public virtual int BaseMaxCharges => -1;

    /// <summary>
    /// Example: base 5 with a Bubblebloom fourth ingredient gives 7. A Trap tag adds
    /// AdditionalTrapCharges, and then BonusAbilityCharges and AbilitySpecificChargesAddition are
    /// added; with a bonus of 1 the result is 8, capped at 999.
    /// </summary>
    public virtual int EffectiveMaxCharges
    {
        get
        {
            // A negative base means unlimited uses and is returned unchanged unless
            // ForceUseCharges is set.
            if (BaseMaxCharges < 0 && !ForceUseCharges)
            {
                return BaseMaxCharges;
            }

            // Outside play the run data may not exist, so the raw base is returned.
            if (!gameFlowManager.IsInGame)
            {
                return BaseMaxCharges;
            }

            var charges = BaseMaxCharges;

            if (FourthIngredient == HerbType.Bubblebloom)
            {
                // Mathf.RoundToInt rounds halves to even, so 5 gains RoundToInt(2.5) = 2 and
                // becomes 7, while 6 gains 3 and becomes 9.
                charges += Mathf.RoundToInt(charges * 0.5f);
            }

            // Reading AbilityTagsToAdd builds the tag cache if it is empty.
            if (AbilityTagsToAdd.Contains("Trap"))
            {
                charges += runManager.CharacterSheet.AdditionalTrapCharges;
            }

            return Mathf.Min(charges + runManager.CharacterSheet.BonusAbilityCharges + AbilitySpecificChargesAddition, ABSOLUITE_MAXIMUM_ABILITY_CHARGES);
        }
    }

    /// <summary>
    /// Example: base 10, AbilityCostRatio 0.8 and AbilityCostIncrease 1 give RoundToInt(9) = 9.
    /// This doubles to 18 while on cooldown with CanCastAbilitiesOnCooldown, and CostReduction 3
    /// brings it to 15. The result is then floored at AbsoluteMinimumAbilityCost.
    /// </summary>
    public int EffectiveCost
    {
        get
        {
            if (!gameFlowManager.IsInGame)
            {
                return BaseCost;
            }

            int cost = Mathf.RoundToInt(BaseCost * runManager.CharacterSheet.AbilityCostRatio + runManager.CharacterSheet.AbilityCostIncrease);
            // Doubling needs both conditions; a cooldown alone is not enough.
            if (AbilityIsOnCooldown && runManager.CharacterSheet.CanCastAbilitiesOnCooldown)
            {
                cost *= 2;
            }

            cost -= CostReduction;

            // The floor can exceed the computed value, so large reductions never drive the cost
            // below it.
            return Mathf.Max(cost, runManager.CharacterSheet.AbsoluteMinimumAbilityCost);
        }
    }

    /// <summary>
    /// Example: base 10, FlatCooldownReduction 2 and ratio 1 give 8. The first slot with
    /// FirstSlotCooldownRatio 0.25 gives 6, and a Mageleaf fourth ingredient gives 3. Momentum with
    /// ExhaustionCooldownDecrease 0.5 after 2 uses divides by 2 to give 1.5. The result is floored
    /// at 0.1.
    /// </summary>
    public float Cooldown
    {
        get
        {
            if (!gameFlowManager.IsInGame)
            {
                return BaseCooldown;
            }

            // A negative override disables this path. When it is active, the value returns
            // directly and skips every later modifier, including the 0.1 floor.
            if (!IsUltimateAbility && runManager.CharacterSheet.NonUltimateAbilityCooldownOverride >= 0)
            {
                return runManager.CharacterSheet.NonUltimateAbilityCooldownOverride;
            }

            float cooldown = (BaseCooldown - runManager.CharacterSheet.FlatCooldownReduction + FlatCooldownModifier) * runManager.CharacterSheet.GetCooldownRatio();
            // Compares by reference, so only the ability instance sitting in slot 0 gets the
            // first-slot reduction.
            if (runManager.CharacterSheet.Abilities[0] == this)
            {
                cooldown *= 1f - runManager.CharacterSheet.FirstSlotCooldownRatio;
            }

            if (FourthIngredient == HerbType.Mageleaf)
            {
                float ratio = 0.5f;
                cooldown *= ratio;
            }

            if (HasMomentum)
            {
                // Hyperbolic: each use shortens the cooldown further but never to zero;
                // UsesThisNight resets at PostDay.
                float momentum_ratio = 1f / (1f + runManager.CharacterSheet.ExhaustionCooldownDecrease * UsesThisNight);
                cooldown *= momentum_ratio;
            }

            // Keeps the cooldown positive even when flat reductions exceed the base value.
            return Mathf.Max(0.1f, cooldown);
        }
    }

    /// <summary>
    /// The base damage associated with using this ability.
    /// </summary>
    public virtual int BaseDamage => 0;

    /// <summary>
    /// The damage of this ability, taken after modifiers to that damage.
    /// </summary>
    public virtual int Damage => GetScaledDamage(BaseDamage);

    /// <summary>
    /// Example: base 10 with a Cinderoot fourth ingredient gives 15, and AbilityPowerMultiplier 1.2
    /// gives 18. Any non-negative AbilityDamageOverride replaces the whole result.
    /// </summary>
    protected int GetScaledDamage(int base_damage)
    {
        if (!gameFlowManager.IsInGame)
        {
            return base_damage;
        }

        // We need to exit early if we are going to overwrite the final damage value
        if (runManager.CharacterSheet.AbilityDamageOverride >= 0)
        {
            return runManager.CharacterSheet.AbilityDamageOverride;
        }

        var damage = base_damage;
        if (FourthIngredient == HerbType.Cinderoot)
        {
            // Halves round to even here too, so a base of 5 becomes 7.
            damage += Mathf.RoundToInt(damage * 0.5f);
        }

        return Mathf.RoundToInt((float)damage * runManager.CharacterSheet.AbilityPowerMultiplier);
    }

    /// <summary>
    /// This is the reference for that icon to be used by the UI.
    /// By default it uses the class name, but this can be overriden to instead draw from another icon.
    /// </summary>
    public virtual string IconReference =>
        GetType().ToString().Replace("Ability", "");

    /// <summary>
    /// Looked up through ResourcesManager on every access, not stored.
    /// </summary>
    public virtual Sprite Icon => resourcesManager.GetAbilityIcon(IconReference);

    public virtual bool CanBeUsedFromExternalSource => true;

    /// <summary>
    /// Checks run in order: external use allowed, combat running, resource, charges, then cooldown.
    /// A cooldown blocks use unless CanCastAbilitiesOnCooldown is set and at least one second has
    /// passed since the last stamp.
    /// </summary>
    public virtual bool CanUseAbility
    {
        get
        {
            if (!CanBeUsedFromExternalSource)
            {
                return false;
            }

            if (!levelManager.CombatInProgress)
            {
                return false;
            }

            if (!HasResourceForAbility)
            {
                return false;
            }

            if (!AbilityHasCharges)
            {
                return false;
            }

            if (AbilityIsOnCooldown)
            {
                // Even with on-cooldown casting allowed, a check 0.6 s after the last use returns
                // false.
                if (!runManager.CharacterSheet.CanCastAbilitiesOnCooldown || timeSinceUsed < ABSOLUTE_MINIMUM_TIME_BETWEEN_CASTS)
                {
                    return false;
                }
            }

            return true;
        }
    }

    /// <summary>
    /// Defaults to the same rule as CanUseAbility; subclasses can separate manual activation from
    /// other sources.
    /// </summary>
    public virtual bool CanActivateAbilityManually => CanUseAbility;

    /// <summary>
    /// Without hemomancy, resource must be at least the cost. With hemomancy, resource plus health
    /// must be strictly greater, so resource 3 and health 7 fail a cost of 10.
    /// </summary>
    public virtual bool HasResourceForAbility
    {
        get
        {
            if (runManager.CharacterSheet.HasHemomancy)
            {
                return playerUnit.CurrentResourceValue + playerUnit.CurrentHealthPoints > EffectiveCost;
            }

            return playerUnit.CurrentResourceValue >= EffectiveCost;
        }
    }

    /// <summary>
    /// The result of the virtual builder is computed once per instance and returned from then on.
    /// </summary>
    public List<StatusEffect> StatusEffectsToDisplay()
    {
        if (cachedStatusEffects == null)
        {
            cachedStatusEffects = GetStatusEffectsToDisplay();
        }
        return cachedStatusEffects;
    }

    /// <summary>
    /// Abilities that overwrite this will also see a list of effects displayed on their cards.
    /// Override accordingly.
    /// </summary>
    /// <returns></returns>
    protected virtual List<StatusEffect> GetStatusEffectsToDisplay()
    {
        return new List<StatusEffect>();
    }

    /// <summary>
    /// Abilities that overwrite this will see their cards show gameplay elements to be added to their card.
    /// Override accordingly.
    /// </summary>
    /// <returns></returns>
    protected virtual List<GameplayElement> GetGameplayElementsToDisplay()
    {
        return new List<GameplayElement>();
    }

    /// <summary>
    /// Combines the subclass list with an exhaustion element for momentum abilities, then one
    /// enhancement element each for the third and fourth ingredient. The result is cached until
    /// ResetCooldownAndCharges.
    /// </summary>
    public List<GameplayElement> GameplayElementsToDisplay()
    {
        if (cachedGameplayElements == null)
        {
            // The Adds below mutate the list the override returns, so overrides must hand back a
            // new list each call.
            cachedGameplayElements = GetGameplayElementsToDisplay();

            if (HasMomentum)
            {
                cachedGameplayElements.Add(new ExhaustionGameplayElement());
            }

            // Length or any other herb matches no case and adds nothing.
            switch (ThirdIngredient)
            {
                case HerbType.Bloodthistle:
                    cachedGameplayElements.Add(new ImpalingEnhancementGameplayElement()); break;
                case HerbType.Bubblebloom:
                    cachedGameplayElements.Add(new RushingEnhancementGameplayElement()); break;
                case HerbType.Cinderoot:
                    cachedGameplayElements.Add(new VolatileEnhancementGameplayElement()); break;
                case HerbType.Mageleaf:
                    cachedGameplayElements.Add(new ExpandingEnhancementGameplayElement()); break;
            }

            switch (FourthIngredient)
            {
                case HerbType.Bloodthistle:
                    cachedGameplayElements.Add(new TransfusionEnhancementGameplayElement()); break;
                case HerbType.Bubblebloom:
                    cachedGameplayElements.Add(new ConservationEnhancementGameplayElement()); break;
                case HerbType.Cinderoot:
                    cachedGameplayElements.Add(new PotencyEnhancementGameplayElement()); break;
                case HerbType.Mageleaf:
                    cachedGameplayElements.Add(new FocusEnhancementGameplayElement()); break;
            }

        }

        return cachedGameplayElements;
    }

    /// <summary>
    /// Cached after the first call, like StatusEffectsToDisplay.
    /// </summary>
    public List<StatusEffect> UpgradeAStatusEffectsToDisplay()
    {
        if (cachedUpgradeAStatusEffects == null)
        {
            cachedUpgradeAStatusEffects = GetUpgradeAStatusEffectsToDisplay();
        }
        return cachedUpgradeAStatusEffects;
    }

    /// <summary>
    /// Abilities that overwrite this will also see a list of effects displayed on their cards when they hover this button.
    /// Override accordingly.
    /// </summary>
    /// <returns></returns>
    protected virtual List<StatusEffect> GetUpgradeAStatusEffectsToDisplay()
    {
        return new List<StatusEffect>();
    }

    /// <summary>
    /// Cached after the first call, like StatusEffectsToDisplay.
    /// </summary>
    public List<StatusEffect> UpgradeBStatusEffectsToDisplay()
    {
        if (cachedUpgradeBStatusEffects == null)
        {
            cachedUpgradeBStatusEffects = GetUpgradeBStatusEffectsToDisplay();
        }
        return cachedUpgradeBStatusEffects;
    }

    /// <summary>
    /// Abilities that overwrite this will also see a list of effects displayed on their cards when they hover this button.
    /// Override accordingly.
    /// </summary>
    /// <returns></returns>
    protected virtual List<StatusEffect> GetUpgradeBStatusEffectsToDisplay()
    {
        return new List<StatusEffect>();
    }

    /// <summary>
    /// Produces name and description pairs for tooltips. Status effects come first, then the
    /// gameplay elements that have a non-empty AbilityDescription, with Night changed to Wave in
    /// Waves mode.
    /// </summary>
    public List<(string, string)> GetAdditionalInfoDescriptors()
    {
        var status_effects = StatusEffectsToDisplay();
        var gameplay_effects = GameplayElementsToDisplay();

        var infos = new List<(string, string)>();
        for (int i = 0; i < status_effects.Count; i++)
        {
            var effect = status_effects[i];
            infos.Add((effect.Name, effect.Description));
        }

        for (int i = 0; i < gameplay_effects.Count; i++)
        {
            GameplayElement element = gameplay_effects[i];
            if (!string.IsNullOrEmpty(element.AbilityDescription))
            {
                var description = element.AbilityDescription;

                if (SaveManager.GetPreviouslySelectedGameMode() == GameMode.Waves)
                {
                    description = description.Replace("Night", "Wave");
                }

                infos.Add((element.Name, description));
            }
        }

        return infos;
    }

    /// <summary>
    /// This returns an arbitrary list of tags that will be added to the abilities or spells during runtime.
    /// </summary>
    /// <returns></returns>
    public virtual List<string> GetTagsToAdd()
    {
        // Must be a new list, because AbilityTagsToAdd appends to whatever this returns and caches
        // it.
        return new List<string>();
    }

    /// <summary>
    /// Order: subclass tags, then the attack tags of flagged gameplay elements, then each filled
    /// ingredient's enum name, e.g. "Mageleaf". EffectiveMaxCharges reads it for the "Trap" tag.
    /// </summary>
    public List<string> AbilityTagsToAdd
    {
        get
        {
            if (cachedAbilityTagsToAdd == null)
            {
                cachedAbilityTagsToAdd = GetTagsToAdd();

                // Called on each pass, but only the first call builds the list; later calls return
                // the cache.
                for (int i = 0; i < GameplayElementsToDisplay().Count; i++)
                {
                    GameplayElement element = GameplayElementsToDisplay()[i];
                    if (element.ShowAttackTagInAbilityTooltip)
                    {
                        cachedAbilityTagsToAdd.Add(element.AttackTag);
                    }
                }

                if (FirstIngredient != HerbType.Length)
                {
                    cachedAbilityTagsToAdd.Add(FirstIngredient.ToString());
                }
                if (SecondIngredient != HerbType.Length)
                {
                    cachedAbilityTagsToAdd.Add(SecondIngredient.ToString());
                }
                if (ThirdIngredient != HerbType.Length)
                {
                    cachedAbilityTagsToAdd.Add(ThirdIngredient.ToString());
                }
                if (FourthIngredient != HerbType.Length)
                {
                    cachedAbilityTagsToAdd.Add(FourthIngredient.ToString());
                }
            }

            return cachedAbilityTagsToAdd;
        }
    }

    /// <summary>
    /// Negative means unlimited. ResetCharges, GainCharges and OverrideCharges set it.
    /// </summary>
    public int ChargesRemaining { get; private set; }

    /// <summary>
    /// Compares elapsed time with the current Cooldown, so cooldown modifiers that change after a
    /// cast take effect at once.
    /// </summary>
    public bool AbilityIsOnCooldown => timeSinceUsed < Cooldown;

    /// <summary>
    /// Unlimited (negative) counts as having charges; only exactly zero fails.
    /// </summary>
    public bool AbilityHasCharges => ChargesRemaining < 0 || ChargesRemaining > 0;

    public bool AbilityUsesCharges => ChargesRemaining >= 0;

    /// <summary>
    /// An unlimited ability has -1 against -1 and therefore reports full.
    /// </summary>
    public bool AbilityHasMaxCharges => ChargesRemaining >= EffectiveMaxCharges;

    /// <summary>
    /// Whether this ability can be upgraded by the potion maker.
    /// Allows the statue to not convert trap pickups, for example.
    /// </summary>
    public virtual bool IsPotionAbility => false;

    /// <summary>
    /// Enables the momentum reduction in Cooldown and the exhaustion element on the card.
    /// </summary>
    public virtual bool HasMomentum => false;

    /// <summary>
    /// Incremented once per Use, including uses whose Cast fires twice, and reset to zero at
    /// PostDay.
    /// </summary>
    public int UsesThisNight = 0;

    /// <summary>
    /// The amount of resource that was used on last use.
    /// </summary>
    public int ResourceUsedOnLastUse;

    /// <summary>
    /// Time.time stamp that drives the cooldown; ResetCooldown, ReduceCooldown and OnTickInMission
    /// move it to shift the remaining time.
    /// </summary>
    protected float lastTimeUsed = 0f;
    /// <summary>
    /// The cooldown length seen at the last stamp or tick adjustment; OnTickInMission compares
    /// against it to detect increases.
    /// </summary>
    protected float previousCooldown = 0f;

    /// <summary>
    /// Captured before Activate restamps the clock, since afterwards AbilityIsOnCooldown reads
    /// true.
    /// </summary>
    public bool WasOnCooldownBeforeLastUse;

    /// <summary>
    /// Seconds elapsed since the cooldown stamp.
    /// </summary>
    private float timeSinceUsed => Time.time - lastTimeUsed;

    /// <summary>
    /// Goes negative once the cooldown has elapsed.
    /// </summary>
    public float CooldownRemaining => Cooldown - timeSinceUsed;

    protected bool mostRecentUseWasFromTalent;

    /// <summary>
    /// Null-dependent on runManager, which is only set once InitialiseForMission has run.
    /// </summary>
    protected PlayerUnit playerUnit => runManager.PlayerInstance;

    /// <summary>
    /// Raised by ProcAbility.
    /// </summary>
    public AbilityEvent OnAbilityProcced = new AbilityEvent();

    /// <summary>
    /// Read each tick; the first tick with this set runs InitialiseAsStartingAbility once.
    /// </summary>
    public bool IsStartingAbility = false;

    private bool setupAsStartingAbility = false;

    /// <summary>
    /// Assigned in InitialiseForMission and null before the first InGame state.
    /// </summary>
    protected RunManager runManager;
    protected LevelManager levelManager;
    protected ResourcesManager resourcesManager;
    protected GameFlowManager gameFlowManager;
    protected CombatManager combatManager;
    protected GameEventsManager gameEventsManager;
    protected ColourManager colourManager;

    /// <summary>
    /// The purchased talent, or failing that the trait, that granted this ability, if any;
    /// ProcAbility reports procs through it.
    /// </summary>
    protected AbilityGainTalent abilityGainTalent;

    /// <summary>
    /// Gets the always-available managers, initialises straight away if the game is already in
    /// play, and listens for later state changes so that each InGame entry reruns
    /// InitialiseForMission.
    /// </summary>
    public Ability()
    {
        gameFlowManager = Manager.Get<GameFlowManager>();
        gameEventsManager = Manager.Get<GameEventsManager>();
        colourManager = Manager.Get<ColourManager>();
        resourcesManager = Manager.Get<ResourcesManager>();
        InitialiseForGameState(gameFlowManager.ActiveGameState);
        gameFlowManager.OnGameStateChanged.AddListener(InitialiseForGameState);
    }

    /// <summary>
    /// Ignores every state except InGame.
    /// </summary>
    private void InitialiseForGameState(GameState game_state)
    {
        if (game_state != GameState.InGame)
        {
            return;
        }

        InitialiseForMission();
    }

    /// <summary>
    /// Minimum gap enforced by CanUseAbility when casting during a cooldown.
    /// </summary>
    private const float ABSOLUTE_MINIMUM_TIME_BETWEEN_CASTS = 1f;

    protected const float EXPANDING_CAST_PROBABILITY = 0.25f;

    /// <summary>
    /// If the cooldown grew while running, the stamp is moved back so the remaining time is kept.
    /// Example: cast at t=0 with cooldown 4; at t=1 the cooldown rises to 6, so lastTimeUsed
    /// becomes -2 and 3 s still remain. Only increases are compensated, and previousCooldown is not
    /// updated when the cooldown drops.
    /// </summary>
    private void OnTickInMission()
    {
        if (IsStartingAbility && !setupAsStartingAbility)
        {
            InitialiseAsStartingAbility();
        }

        if (Cooldown > previousCooldown && AbilityIsOnCooldown)
        {
            float change_in_cooldown = Cooldown - previousCooldown;
            lastTimeUsed -= change_in_cooldown;
            previousCooldown = Cooldown;
        }
    }

    /// <summary>
    /// Overrides must keep setting the flag, e.g. by calling base, or this reruns every tick.
    /// </summary>
    protected virtual void InitialiseAsStartingAbility()
    {
        setupAsStartingAbility = true;
    }

    /// <summary>
    /// Fetches the run managers, subscribes to ticks and the PostDay phase, finds the granting
    /// talent, and fills charges with a ready cooldown.
    /// </summary>
    protected virtual void InitialiseForMission()
    {
        runManager = Manager.Get<RunManager>();
        levelManager = Manager.Get<LevelManager>();
        resourcesManager = Manager.Get<ResourcesManager>();
        combatManager = Manager.Get<CombatManager>();
        gameEventsManager = Manager.Get<GameEventsManager>();

        gameEventsManager.OnTick.AddListener(OnTickInMission);

        // Talents are searched before traits; matching is by reference to this instance.
        abilityGainTalent = (AbilityGainTalent)runManager.CharacterSheet.PurchasedTalents.FirstOrDefault(t => t is AbilityGainTalent a && a.AbilityToGain == this);
        if (abilityGainTalent == null)
        {
            abilityGainTalent = (AbilityGainTalent)runManager.CharacterSheet.AddedTraits.FirstOrDefault(t => t is AbilityGainTalent a && a.AbilityToGain == this);
        }

        levelManager.OnLevelPhaseEntered.AddListener((phase) =>
        {
            if (phase == LevelPhase.PostDay)
            {
                UsesThisNight = 0;

                // With ResetChargesOnNightEnd, charges refill each night; otherwise only the
                // cooldown resets and charges carry over.
                if (runManager.CharacterSheet.ResetChargesOnNightEnd)
                {
                    ResetCooldownAndCharges();
                }
                else
                {
                    ResetCooldown();
                }
            }
        });


        // Starts the mission with full charges and the cooldown already elapsed.
        ResetCooldownAndCharges();
    }

    /// <summary>
    /// This is an initialisation function that is run to recreate plants' effects.
    /// </summary>
    public virtual void Add()
    {
        ResetCooldownAndCharges();
    }

    /// <summary>
    /// Example with hemomancy: resource 4 and cost 10 give a missing amount of 6. The full 10 goes
    /// to UseResource, then the player takes 6 damage and OnHemomancyUsed fires.
    /// </summary>
    private void PayAbilityCost()
    {
        int cost = EffectiveCost;
        // Computed before spending, so it reflects the resource held before this cast.
        int missing_cost = Mathf.Max(cost - playerUnit.CurrentResourceValue, 0);

        playerUnit.UseResource(cost);
        combatManager.OnResourceSpentOnAbility.Invoke(cost);
        ResourceUsedOnLastUse = cost;

        if (runManager.CharacterSheet.HasHemomancy && missing_cost > 0)
        {
            playerUnit.TryTakeDamage(missing_cost, null, true, null);
            combatManager.OnHemomancyUsed.Invoke(this);
        }


        // Only charge-using abilities reach this; unlimited ones never spend.
        if (ChargesRemaining >= 0)
        {
            // Random.value lies in [0, 1], so a SkipChargeSpendChance of 0.2 skips roughly one
            // spend in five.
            if (UnityEngine.Random.value < runManager.CharacterSheet.SkipChargeSpendChance)
            {
                combatManager.OnChargeUseSkipped.Invoke();
            }
            else
            {
                GainCharges(-1);
                // Without the nightly refill, an emptied ability is removed from the run; with the
                // refill it stays at zero until PostDay.
                if (!runManager.CharacterSheet.ResetChargesOnNightEnd && ChargesRemaining == 0)
                {
                    runManager.RemoveAbility(this);
                }
            }
        }
    }

    /// <summary>
    /// Activates the ability from any source.
    /// </summary>
    public void Activate(bool from_talent = false, bool pay_cost = true, bool put_on_cooldown = true)
    {
        // Stamps the cooldown before paying, then runs Use, then raises the event that matches the
        // source; put_on_cooldown false leaves the clock and previousCooldown untouched.
        runManager.OnAbilityUseStarted.Invoke(this);

        mostRecentUseWasFromTalent = from_talent;
        WasOnCooldownBeforeLastUse = AbilityIsOnCooldown;

        if (put_on_cooldown)
        {
            lastTimeUsed = Time.time;
            previousCooldown = Cooldown;
        }

        if (pay_cost)
        {
            PayAbilityCost();
        }

        // Cast runs after the cost is paid, so charge removal inside PayAbilityCost happens before
        // the effect.
        Use();

        // Talent-triggered uses raise a separate event from ordinary uses.
        if (!from_talent)
        {
            runManager.OnAbilityUsed.Invoke(this);
        }
        else
        {
            runManager.OnAbilityUsedFromTalent.Invoke(this);
        }
    }

    /// <summary>
    /// Casts once. A Mageleaf third ingredient gives a 50% chance of a second Cast through a 0.5 s
    /// timed event, which runs without cost, cooldown or charge.
    /// </summary>
    private void Use()
    {
        Cast();
        if (ThirdIngredient == HerbType.Mageleaf && Random.value < 0.5f)
        {
            gameEventsManager.AddTimedEvent(0.5f).OnTimedEventEnded.AddListener((e) => { Cast(); });
        }

        UsesThisNight++;
    }

    /// <summary>
    /// Clears the gameplay-element and tag caches so ingredient changes show up, then readies the
    /// cooldown and refills charges.
    /// </summary>
    public void ResetCooldownAndCharges()
    {
        cachedGameplayElements = null;
        cachedAbilityTagsToAdd = null;
        ResetCooldown();
        ResetCharges();
    }

    /// <summary>
    /// Backdating by the current Cooldown makes AbilityIsOnCooldown false immediately.
    /// </summary>
    public void ResetCooldown()
    {
        lastTimeUsed = Time.time - Cooldown;
    }

    /// <summary>
    /// Allows the charges to be non-default, for things like Catalysis.
    /// </summary>
    /// <param name="charges"></param>
    public void OverrideCharges(int charges)
    {
        ChargesRemaining = charges;
        // Keeps EffectiveMaxCharges consistent with the override, e.g. base 3 overridden to 5
        // gives an addition of 2, so the maximum is 5 plus any other modifiers.
        AbilitySpecificChargesAddition = charges - BaseMaxCharges;
    }

    /// <summary>
    /// Does nothing for unlimited abilities. Otherwise the result is clamped to [0,
    /// EffectiveMaxCharges] and the event fires even when clamping leaves the count unchanged.
    /// </summary>
    public void GainCharges(int charges)
    {
        if (ChargesRemaining < 0)
        {
            return;
        }

        ChargesRemaining = Mathf.Clamp(ChargesRemaining + charges, 0, EffectiveMaxCharges);
        runManager.OnAbilityGainedCharges.Invoke(this);
    }

    public void ResetCharges()
    {
        // Copies the effective maximum, so an unlimited ability stays negative.
        ChargesRemaining = EffectiveMaxCharges;
    }

    public void ReduceCooldown(float reduction)
    {
        // Moves the stamp back by the given seconds; a negative value lengthens the remaining
        // cooldown.
        lastTimeUsed -= reduction;
    }

    /// <summary>
    /// Raises the ability's own proc event and, if a talent granted it, the talent manager's proc
    /// event for that talent.
    /// </summary>
    protected virtual void ProcAbility()
    {
        OnAbilityProcced.Invoke(this);

        if (abilityGainTalent != null)
        {
            Manager.Get<TalentManager>().OnTalentProcced.Invoke(abilityGainTalent);
        }
    }
}

/// <summary>
/// Adds direction handling: Cast resolves a direction and passes it to OnUsed.
/// </summary>
public abstract class DirectionalAbility : Ability
{
    protected InputManager inputManager;

    public DirectionalAbility()
    {
        inputManager = Manager.Get<InputManager>();
    }

    protected override void Cast()
    {
        // An input override other than None wins over the current input direction.
        Direction dir = inputManager.OverrideDirection != Direction.None ? inputManager.OverrideDirection : inputManager.CurrentInputDirection;

        // With auto abilities enabled, a random direction replaces both.
        if (inputManager.AutoAbilitiesEnabled)
        {
            dir = InputManager.GetRandomDirection();
        }

        OnUsed(dir);
    }

    /// <summary>
    /// Calls OnUsed directly, bypassing Activate, so no cost, cooldown, charge, echo cast or
    /// UsesThisNight count applies.
    /// </summary>
    public void ForceUseFromDirection(Direction direction)
    {
        OnUsed(direction);
    }

    protected abstract void OnUsed(Direction direction);
}
