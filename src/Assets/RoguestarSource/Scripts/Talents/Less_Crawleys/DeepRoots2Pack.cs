/// <summary>
/// A tougher variant of DeepRootsPack that spawns six treedle twins and fills the localized
/// DeepRoots description with that count.
/// </summary>
public class DeepRoots2Pack : DeepRootsPack
{
    public override string Description
    {
        get
        {
            return string.Format(
                Manager.Get<LocalizationManager>().GetLocalizedValue("EnemyPack-DeepRoots-Description"),
                treedleTwinsToSpawn
            );
        }
    }

    protected override int treedleTwinsToSpawn => 6;
    public override TalentRarity Rarity { get { return TalentRarity.Rare; } }
}
