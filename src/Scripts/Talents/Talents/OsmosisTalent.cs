/*
 * On equip, adds flat bonus damage and movement speed to Blob helpers through the character sheet.
 * It also lists the Blobs gameplay element for display.
 */
using System.Collections.Generic;

public class OsmosisTalent : Talent
{
    private const int BLOB_BONUS_DAMAGE = 2;
    private const float BLOB_BONUS_SPEED = 0.15f;

    public override string ReferenceName { get { return "Osmosis"; } }
    public override string Description
    {
        get
        {
            return "Blob Helpers deal an additional " + BLOB_BONUS_DAMAGE.ToString() + " damage and gain " + (BLOB_BONUS_SPEED * 100f).ToString() + "% Movement Speed";
        }
    }

    /// <summary>
    /// Builds a new one-entry list on every call, for the talent's displayed gameplay elements.
    /// </summary>
    protected override List<GameplayElement> GetGameplayElementsToDisplay()
    {
        List<GameplayElement> gameplayElements = new List<GameplayElement>();
        gameplayElements.Add(new BlobsGameplayElement());
        return gameplayElements;
    }

    public override TalentRarity Rarity { get { return TalentRarity.Rare; } }

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), BLOB_BONUS_DAMAGE, (BLOB_BONUS_SPEED * 100f));
    }

    public override void Equip()
    {
        // Base Equip is not called. Each equip adds 2 damage and 0.15 speed again, and the code
        // shown never removes them.
        runManager.CharacterSheet.BonusBlobDamage += BLOB_BONUS_DAMAGE;
        runManager.CharacterSheet.BonusBlobSpeed += BLOB_BONUS_SPEED;
    }
}
