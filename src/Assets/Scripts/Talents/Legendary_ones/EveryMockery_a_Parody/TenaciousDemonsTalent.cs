/*
 * Each time a damaging Helper hits an enemy, it adds 2 to that Helper's bonus damage. It also
 * tints the Helper a quarter of the way toward the general ability colour, keeping its current
 * alpha. Repeated hits stack the damage and pull the colour ever closer to the ability colour.
 */
using UnityEngine;
using UnityEngine.Events;

public class TenaciousDemonsTalent : Talent
{
	const int DAMAGE_INCREASE = 2;

	public override string ReferenceName => "Tenacious Demons";

	public override string Description => $"Whenever a Helper takes damage, they deal an additional {DAMAGE_INCREASE} damage until they die" +  StringUtility.FormatTextToReferenceStyle("This is not the greatest Talent in the world, no..\nThis is just a tribute..");

	public override TalentRarity Rarity => TalentRarity.Rare;

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), DAMAGE_INCREASE);
    }

    private ColourManager colourManager;

	override public void Equip()
	{
		// Cached at equip time because OnAttackHit needs it on every hit.
		colourManager = Manager.Get<ColourManager>();
		combatManager.OnAttackHitEnemy.AddListener(OnAttackHit);
	}

	override public void Unequip()
	{
		combatManager.OnAttackHitEnemy.RemoveListener(OnAttackHit);
	}

	private void OnAttackHit(Attack attack, Unit enemy)
	{
		// Attacks that are not Helpers, and Helpers that are not dealing damage, get nothing.
		if (!(attack is Helper helper) || !helper.Damaging)
        {
			return;
        }

		helper.AdjustBonusDamage(DAMAGE_INCREASE);

        // Alpha is carried over so the tint changes hue without changing the Helper's
        // transparency.
        float alpha = helper.GetPrimaryColor().a;

        var newColour = colourManager.GetGeneralAbilityColour();
        newColour.a = alpha;

        // Lerping by 0.25 moves the colour a quarter of the remaining distance on each hit.
        helper.SetColor(Color.Lerp(helper.GetPrimaryColor(), newColour, 0.25f));
    }
}
