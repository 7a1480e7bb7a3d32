/*
 * Turns unspent talent points into a bonus to range and projectile speed, and sets basic-attack
 * piercing at 25 or more unspent points. RefreshBuff runs on equip, after each talent purchase and
 * on each player level-up. It first removes the bonus it last applied, so repeated refreshes do
 * not stack.
 */
using System;

public class BurningAmbitionTalent : Talent
{
	public override string ReferenceName
	{
		get
		{
			return "Burning Ambition";
		}
	}

	public override string Description
	{
		get
		{
			return "Your Range is increased by " + 5f.ToString() + "% of your Unspent Talent Points, at " + 25.ToString() + " Unspent Talent Points your Basic Attacks pierce all enemies";
		}
	}

	public override TalentRarity Rarity
	{
		get
		{
			return TalentRarity.Epic;
		}
	}

	protected override string GetLocalizedDescription()
	{
		return string.Format(base.GetLocalizedDescription(), 5f, 25);
	}

	public override void Equip()
	{
		this.RefreshBuff();
		this.talentManager.OnTalentPurchased.AddListener(delegate(Talent t)
		{
			this.RefreshBuff();
		});
		this.runManager.OnPlayerLevelUp.AddListener(new UnityEngine.Events.UnityAction(this.RefreshBuff));
	}

	public override void Unequip()
	{
	}

	private void RefreshBuff()
	{
		this.RemoveBuff();
		// Example: 12 unspent points give 12 * 0.05 = 0.6, added to both BaseRange and
		// ProjectileSpeed and stored in rangeAdded so the next refresh subtracts exactly that.
		this.rangeAdded = (float)this.runManager.TalentPointsRemaining * 0.05f;
		this.runManager.CharacterSheet.BaseRange += this.rangeAdded;
		this.runManager.CharacterSheet.ProjectileSpeed += this.rangeAdded;
		// Piercing is assigned rather than added: 999999 at 25 or more points, otherwise 0,
		// replacing whatever the sheet held.
		this.runManager.CharacterSheet.AttackPiercing = ((this.runManager.TalentPointsRemaining >= 25) ? 999999 : 0);
	}

	private void RemoveBuff()
	{
		this.runManager.CharacterSheet.BaseRange -= this.rangeAdded;
		this.runManager.CharacterSheet.ProjectileSpeed -= this.rangeAdded;
		this.rangeAdded = 0f;
	}

	private const float RANGE_CONVERSION = 0.05f;

	private const int POINTS_FOR_PIERCING = 25;

	/// <summary>
	/// The amount currently added to range and projectile speed, or 0 when nothing is applied.
	/// </summary>
	private float rangeAdded;
}
