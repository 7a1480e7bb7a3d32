/*
 * Widens the pool of talents that shops can stock once this talent is equipped. Equip appends
 * talent types to the epic and rare shop type collections held in the character class's run data.
 * The changes live on that run data rather than on this talent instance, and nothing here takes
 * them out again.
 */
using UnityEngine;

public class DropShipTalent : Talent
{
    #region Display Fields

    public override string ReferenceName
    {
        get
        {
            return "Drop Ship";
        }
    }

    public override string Description
    {
        get
        {
            return "Shops can now contain Talents from Talent Packages";
        }
    }

    public override TalentRarity Rarity
    {
        get
        {
            return TalentRarity.Epic;
        }
    }

    #endregion

    #region Public Methods

    public override void Equip()
    {
        // Four types go into the epic collection, and each one whose class is shown is itself an
        // Epic talent, such as AssassinationTalent and HelpingHandsTalent.
        runManager.CharacterClass.RunData.ShopEpicTypes.Add(typeof(AssassinationTalent));
        runManager.CharacterClass.RunData.ShopEpicTypes.Add(typeof(GooeyRoundsTalent));
        runManager.CharacterClass.RunData.ShopEpicTypes.Add(typeof(HelpingHandsTalent));
        runManager.CharacterClass.RunData.ShopEpicTypes.Add(typeof(GhastlyShotTalent));

        // Fourteen types go into the rare collection, in the order listed.
        runManager.CharacterClass.RunData.ShopRareTypes.Add(typeof(LethalSpreeTalent));
        runManager.CharacterClass.RunData.ShopRareTypes.Add(typeof(DexterousComboTalent));
        runManager.CharacterClass.RunData.ShopRareTypes.Add(typeof(NotoriousSpreeTalent));
        runManager.CharacterClass.RunData.ShopRareTypes.Add(typeof(TopDollarTalent));
        runManager.CharacterClass.RunData.ShopRareTypes.Add(typeof(SharpRoundsTalent));
        runManager.CharacterClass.RunData.ShopRareTypes.Add(typeof(PickPocketTalent));
        runManager.CharacterClass.RunData.ShopRareTypes.Add(typeof(ConcussionTalent));
        runManager.CharacterClass.RunData.ShopRareTypes.Add(typeof(SpendingSpreeTalent));
        runManager.CharacterClass.RunData.ShopRareTypes.Add(typeof(TwoForOneTalent));
        runManager.CharacterClass.RunData.ShopRareTypes.Add(typeof(FortunateSpreeTalent));
        runManager.CharacterClass.RunData.ShopRareTypes.Add(typeof(TarotCardTalent));
        runManager.CharacterClass.RunData.ShopRareTypes.Add(typeof(EnkindledWeaponTalent));
        runManager.CharacterClass.RunData.ShopRareTypes.Add(typeof(SpectralTriggerTalent));
        runManager.CharacterClass.RunData.ShopRareTypes.Add(typeof(DeadShotTalent));
    }

    #endregion
}
