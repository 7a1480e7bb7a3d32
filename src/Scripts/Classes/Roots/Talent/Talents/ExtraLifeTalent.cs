/*
 * Equip adds 0.25 Knockback Power and one extra life and listens for resurrection. On resurrection
 * the talent procs and fires a Nova from the player's position with very large damage that ignores
 * damage-instance and maximum-damage limits. Unequip takes back the extra life and the listener
 * but not the knockback.
 */
using UnityEngine;

public class ExtraLifeTalent : Talent
{
	public const float RESURRECT_HEALTH_RATIO = 0.5f;

	private const string PARTICLE_SYSTEM_REFERENCE = "MushroomNovaParticles";

	private const float KNOCKBACK_DISTANCE = 0.25f;

	public override TalentRarity Rarity => TalentRarity.Epic;

	public override string ReferenceName => "Safety Mush";

	public override string Description => "You gain " + KNOCKBACK_DISTANCE + " Knockback Power and an extra life, resurrecting with " + 50f.ToString() + "% Health Points and instantly killing all enemies after death";

	public int Damage => 999999999;

	protected override string GetLocalizedDescription()
	{
		return string.Format(base.GetLocalizedDescription(), KNOCKBACK_DISTANCE, 50f);
	}

	/// <summary>
	/// Virtual, so subclasses can change the Nova's reach and growth time; here the radius is 10,
	/// reached over 1.5 seconds.
	/// </summary>
	protected virtual float Radius => 10f;

	protected virtual float ExpansionTime => 1.5f;

	public override void Equip()
	{
		runManager.CharacterSheet.KnockbackPower += KNOCKBACK_DISTANCE;
		runManager.AddExtraLives(1);
		runManager.OnPlayerRessurected.AddListener(OnPlayerRessurected);
	}

	public override void Unequip()
	{
		runManager.AddExtraLives(-1);
		runManager.OnPlayerRessurected.RemoveListener(OnPlayerRessurected);
	}

	protected GameObject GetNovaInstance()
	{
		// The particle object is requested with destroy-after-time set, and CreateNova places it
		// at the player and adds the Nova component to that same object.
		ParticleSystem particleSystem = resourcesManager.GetParticleSystem("MushroomNovaParticles", destroy_after_time: true);
		return particleSystem.gameObject;
	}

	protected virtual Nova CreateNova()
	{
		GameObject novaInstance = GetNovaInstance();
		novaInstance.transform.position = playerUnit.transform.position;
		return novaInstance.gameObject.AddComponent<Nova>();
	}

	private void OnPlayerRessurected()
	{
		ProcTalent();
		Nova nova = CreateNova();
		nova.Fire(playerUnit.transform.position, Radius, ExpansionTime, Damage);
		nova.IgnoreDamageInstance = true;
		nova.IgnoreMaximumDamage = true;
	}
}
