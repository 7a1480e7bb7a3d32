// Clockwise from North (ThrowingWeaponTalent steps with +1 and wraps at None); (Direction)0..3 are the four lanes.
public enum Direction
{
    North, East, South, West, None
}
