public class ZombieSkin : CharacterSkin
{
    // Worn during ZombiesChallenge only: completing it does not unlock the skin
    protected override bool UnlockedByChallenge => false;
}
