/*
 * Strengthens elemental sprites on Equip: it adds one to ElementalSpriteAdditionalHits, cuts their
 * speed ratio by 15% and raises their size ratio by 0.15. It also lists the sprite element for
 * display.
 */
using System.Collections.Generic;

public class GeomancyTalent : Talent
{
	private const float SPEED_DECREASE = 0.15f;

	private const float SIZE_INCREASE = 0.15f;

	public override string ReferenceName => "Geomancy";

	public override string Description => "All " + GameplayElementsToDisplay()[0].PluralName + " take an additional hit and move " + 15.000001f + "% Slower";

	public override TalentRarity Rarity => TalentRarity.Epic;

	protected override string GetLocalizedDescription()
	{
		return string.Format(base.GetLocalizedDescription(), GameplayElementsToDisplay()[0].PluralName, 15.000001f);
	}

	public override void Equip()
	{
		runManager.CharacterSheet.ElementalSpriteAdditionalHits++;
		// The slowdown is relative to the current ratio: 1.0 becomes 0.85, and a second
		// application would take 0.85 to 0.7225. The size ratio, by contrast, grows by a flat
		// 0.15.
		runManager.CharacterSheet.ElementalSpriteSpeedRatio -= runManager.CharacterSheet.ElementalSpriteSpeedRatio * 0.15f;
		runManager.CharacterSheet.ElementalSpriteSizeRatio += 0.15f;
	}

	protected override List<GameplayElement> GetGameplayElementsToDisplay()
	{
		List<GameplayElement> list = new List<GameplayElement>();
		list.Add(new ElementalSpriteGameplayElement());
		return list;
	}
}
