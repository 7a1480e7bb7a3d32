// Also the index of its sprite in ResourceTokenImageSet.TokenStateBaseImages ([0], the full token, is the resource's icon).
public enum TokenState
{
    LargeFull, LargeHalfFull, LargeEmpty, LargeDrainFull, LargeDrainLeftHalf, LargeDrainRightHalf, SmallFull,
    SmallEmpty, SmallDrain
}
