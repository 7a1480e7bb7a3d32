/*
 * Base class for a class's resource pool, with a current value clamped between a sheet-set minimum
 * and a changeable maximum. InitialiseForClass must run before anything else, because it fetches
 * the managers the other members use. It also sets the starting values and registers a
 * night-complete hook that refills or empties the pool according to onDayStartSetting. All changes
 * go through ChangeCurrentResource, which raises the run's resource added or removed events only
 * when the value really moves. Subclasses adjust the caps, hide the bar, or override ticking and
 * changes.
 */
using Febucci.TextAnimatorForUnity;
using UnityEngine;
using UnityEngine.Events;

public abstract class Resource
{
	protected enum OnDayStartSetting
	{
		Refill,
		Empty,
		NoChange
	}

	public string Name => Manager.Get<LocalizationManager>().GetLocalizedValue("Resource-" + GetType().Name + "-Name");

    /// <summary>
    /// Always looks up English, for use as a fixed reference independent of the player's language.
    /// </summary>
    public string ReferenceName => Manager.Get<LocalizationManager>().GetLocalizedValue("Resource-" + GetType().Name + "-Name", Language.EN);

    public string Description => Manager.Get<LocalizationManager>().GetLocalizedValue("Resource-" + GetType().Name + "-Description");

    public int MaximumValue;

	public int CurrentValue;

	public UnityEvent OnMaximumResourceChanged = new UnityEvent();

	protected RunManager runManager;

	protected LevelManager levelManager;

	protected CombatManager combatManager;

	protected ResourcesManager resourcesManager;

	public virtual bool ShowResourceGainParticles => true;

    public bool HasMaximumResource => CurrentValue >= MaximumValue;

    protected abstract OnDayStartSetting onDayStartSetting { get; }

    public virtual bool HideResourceBar => false;

    protected virtual int absoluteMaximumResource => 160;

    public virtual void InitialiseForClass(CharacterSheet character_sheet)
	{
		runManager = Manager.Get<RunManager>();
		levelManager = Manager.Get<LevelManager>();
		combatManager = Manager.Get<CombatManager>();
		resourcesManager = Manager.Get<ResourcesManager>();
		MaximumValue = character_sheet.InitialMaxResourcePoints;
		// Applies the day-start rule once at the start; a non-negative override on the sheet then
		// replaces the value.
		RefreshResource();
		if (character_sheet.InitialResourcePointsOverride >= 0)
		{
			CurrentValue = character_sheet.InitialResourcePointsOverride;
		}
		// Repeats the same day-start rule after every completed night.
		levelManager.OnNightComplete.AddListener(RefreshResource);
	}

	private void RefreshResource()
	{
		// NoChange has no case, so the value is kept.
		switch (onDayStartSetting)
		{
			case OnDayStartSetting.Refill:
				SetResourceToMaximum();
				break;
			case OnDayStartSetting.Empty:
				EmptyResource();
				break;
		}
	}

	public virtual void ApplyTick()
	{
	}

	public void EmptyResource()
	{
		// Clamping to the sheet's minimum can leave a value above zero.
		ChangeCurrentResource(-CurrentValue);
	}

	public void SetResourceToMaximum()
	{
		// Adds the full maximum and lets the clamp stop it at MaximumValue, which also raises
		// OnResourceAdded when the value rose.
		ChangeCurrentResource(MaximumValue);
	}

	public void ChangeMaximumResource(int value, bool change_current)
	{
		// Clamped to 0..absoluteMaximumResource, 160 by default. With change_current, the same
		// amount also moves the current value.
		MaximumValue = Mathf.Clamp(MaximumValue + value, 0, absoluteMaximumResource);
		if (change_current)
			ChangeCurrentResource(value);
		OnMaximumResourceChanged.Invoke();
	}

	private int mimimumCurrentValue => runManager.CharacterSheet.MimimumCurrentResourceValue;

	public virtual void ChangeCurrentResource(int value)
	{
		int previousValue = CurrentValue;
		// Example: current 10, maximum 20, value +15 gives 20 and raises OnResourceAdded; a value
		// of 0 raises neither event.
		CurrentValue = Mathf.Clamp(CurrentValue + value, mimimumCurrentValue, MaximumValue);
		if (previousValue > CurrentValue)
		{
			runManager.OnResourceRemoved.Invoke();
		}
		if (previousValue < CurrentValue)
		{
			runManager.OnResourceAdded.Invoke();
		}
	}
}
