// Talent tiers in ascending order (sorted by value in RunInfoPanel); Portal, TalentPackage and Clan mark special talents.
public enum TalentRarity
{
    None, Common, Rare, Epic, Legendary, Mythic, Portal, TalentPackage, Clan
}
