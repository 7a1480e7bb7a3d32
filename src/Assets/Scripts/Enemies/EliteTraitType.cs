// (EliteTraitType)0..8 are the traits a random elite can get (Restorative last: EnemyUnit.SetToRandomEliteTrait).
public enum EliteTraitType
{
    Speedy, Gigantic, Infested, Blessed, Defiant, Spectral, Metallic, Chromatic, Restorative, None, Random
}
